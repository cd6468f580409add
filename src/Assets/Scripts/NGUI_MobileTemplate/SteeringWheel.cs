using UnityEngine;

// The on-screen steering wheel: dragged, it turns and steers; let go, it comes back to the middle.
public class SteeringWheel : MonoBehaviour
{
	public float maximumAngle = 180f;
	private float angle;

	public float GetInput ()
	{
		return Mathf.Clamp (angle / maximumAngle, -1f, 1f);
	}

	void OnPress (bool isPressed)
	{
		if (!isPressed) {
			Turn (0f);
		}
	}

	void OnDrag (Vector2 delta)
	{
		Turn (Mathf.Clamp (angle + delta.x, -maximumAngle, maximumAngle));
	}

	private void Turn (float newAngle)
	{
		angle = newAngle;
		transform.localEulerAngles = new Vector3 (0f, 0f, -angle);
	}
}
