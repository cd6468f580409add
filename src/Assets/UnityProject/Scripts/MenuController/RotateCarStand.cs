/*
 * Spins the car stand about its vertical axis at 10 degrees per second.
 */
using UnityEngine;

public class RotateCarStand : MonoBehaviour {
	
float speed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		
		transform.Rotate(0, Time.deltaTime * speed,0);
		
	}
}
