/*
 * Shows a result message in a label; the cross button destroys the whole popup object.
 */
using UnityEngine;
using CarDestructionLeague;



public class IAPResultHandler : MonoBehaviour
{
	
	
	public UILabel msg;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void SetText (string text)
	{
		this.msg.text = text;
	}
	
	
	public void OnClickCross ()
	{		
		Destroy (this.gameObject);
	}
	
}
