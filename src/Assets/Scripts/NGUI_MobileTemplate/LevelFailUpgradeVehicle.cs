/*
 * Vehicle-upgrade popup shown on level failure: Yes leaves gameplay for vehicle selection, No
 * passes the fail flow to NewCarManager, and DestroyPopUp, run as a coroutine, removes the popup
 * after a delay.
 */
using System.Collections;
using UnityEngine;

public class LevelFailUpgradeVehicle : MonoBehaviour
{

	public void YesButtonPressed ()
	{
		Debug.LogError ("YesButtonPressed");
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.VEHICLESELECTIONMENU);

	}

	public void NoButtonPressed ()
	{
		Debug.LogError ("NoButtonPressed");

		NewCarManager.instance.levelFail ();

	}



	public IEnumerator DestroyPopUp (float delay)
	{
		yield return new WaitForSeconds (delay);
		Destroy (this.gameObject);

	}

}
