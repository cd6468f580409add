using UnityEngine;

public class NewVehicleUnlockedListner : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void OnClickCross ()
	{
		// Returns to the state that was active before this popup, then removes the popup.
		SingeltonBase<GameManager>.Instance.ChangeState(SingeltonBase<GameManager>.Instance.GetPreviousGameState());

		Destroy (this.gameObject);
	}
}
