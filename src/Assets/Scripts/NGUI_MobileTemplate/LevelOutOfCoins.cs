/*
 * Out-of-coins popup. Home returns to the main menu by loading MenusScene, No closes the popup and
 * re-enters the state from before it, and Store opens the store. StoreButton reads the previous
 * game state to decide what to destroy and which state to re-enter just before STORE. That makes
 * that state the one preceding STORE.
 */
using UnityEngine;

public class LevelOutOfCoins : MonoBehaviour
{

	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{

	}

	public void HomeButton ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
		// Legacy scene load by name, run right after the state change.
		Application.LoadLevel ("MenusScene");
	}

	public void No ()
	{
		// Destroy takes effect at end of frame, so the lines after it still run.
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
	}

	public void StoreButton ()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("MainMenu:Shop");
		// For CRASHED and TIMEOVER the popup is destroyed and that state is re-entered before
		// STORE.
		if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.CRASHED) {
			Destroy (this.gameObject);
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.TIMEOVER) {
			Destroy (this.gameObject);
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.VEHICLESELECTIONMENU) {

			// Only sets the current state, without running a ChangeState transition, and leaves
			// this popup in place.
			SingeltonBase<GameManager>.Instance.SetCurrentGameState(GameManager.GameState.VEHICLESELECTIONMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.EPISODEMENU) {
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.MODESELECTIONMENU) {
			
			// The mode-selection menu is found by tag and destroyed before its state is
			// re-entered.
			Destroy (GameObject.FindGameObjectWithTag ("ModeSelectionMenu"));
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);

		} else {
			// Any other previous state just closes the popup and opens the store.
			Destroy (this.gameObject);


			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
	}
}
