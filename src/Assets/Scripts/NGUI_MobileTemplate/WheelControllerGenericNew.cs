using UnityEngine;

// The driven vehicle's switches that the HUD shows, and its way back to where it started.
public class WheelControllerGenericNew : MonoBehaviour
{
	public class Status
	{
		public int turn, indi, lastIndi;
		public bool isHazard, isWiper, seatbelt, sportsMode;
		public bool engine = true;
	}

	public static Status curStatus = new Status ();
	public static bool isFirstTime = true;

	private Vector3 startPosition;
	private float startHeading;

	void Awake ()
	{
		startPosition = transform.position;
		startHeading = transform.eulerAngles.y;
	}

	// Upright where it started, at rest.
	public void Respawn ()
	{
		transform.position = startPosition;
		transform.rotation = Quaternion.Euler (0f, startHeading, 0f);
		Rigidbody body = GetComponent<Rigidbody> ();
		if (body != null) {
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
		EVP.VehicleController vehicle = GetComponent<EVP.VehicleController> ();
		if (vehicle != null) {
			vehicle.speed = 0f;
		}
	}
}
