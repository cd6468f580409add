/*
 * Out-of-time popup. Start hides the HUD, shows the background and mutes sound, marking with
 * isAudioDisabled that it did the muting. The fuel, home and restart buttons turn sound back on
 * when that mark is set. Fuel buttons buy extra time through purchaseFuel; others go home, restart
 * or skip. OnDestroy restores the HUD.
 */
using UnityEngine;

public class OutOfTimeEventListner : MonoBehaviour
{

	void OnDestroy ()
	{
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();
	}

	// Use this for initialization
	void Start ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud ();
		// On the last level this popup object is deactivated at once, but the rest of Start still
		// runs.
		if (UserPrefs.currentLevel + 1 > UserPrefs.LEVELS) {
			NGUITools.SetActive (this.gameObject, false);
		}

		SingeltonBase<SubMenusManager>.Instance.EnableBackground ();
		// Mutes only if sound was on, so the flag restores sound only when this popup turned it
		// off.
		if (UserPrefs.isSound) {
			UserPrefs.isSound = false;
			UserPrefs.isAudioDisabled = true;
		}
	}

	public void btnFuel25Clicked ()
	{
		purchaseFuel (150, 20);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}

	public void btnFuel50Clicked ()
	{
		purchaseFuel (300, 50);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}

	public void btnFuel75Clicked ()
	{
		purchaseFuel (500, 90);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}

	public void btnHomeClicked ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}

	public void btnRestartClicked ()
	{
		Time.timeScale = 1;
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
		SingeltonBase<SubMenusManager>.Instance.DestroyHud ();
		Resources.UnloadUnusedAssets ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
		// Reloads the current scene by index after switching to GAMEPLAY.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void btnSkipClicked ()
	{


		// Unlike the other buttons, this one does not restore sound.
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSKIP);

	
	}

	/// <summary>
	/// With enough coins it logs, subtracts the price, adds time, saves and resumes gameplay; 200
	/// coins buying the 150 pack leaves 50. Otherwise it starts a coin-pack purchase and adds no
	/// time. Either way, the calling button then restores sound.
	/// </summary>
	public void purchaseFuel (int price, int fuel)
	{
		if (UserPrefs.totalCoins >= price) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("CoinCons:LevelTimeUp:Boost:tb" +price+":Lvl#"+UserPrefs.currentLevel);
			SingeltonBase<GameManager>.Instance.SubtractCoins (price);
			SingeltonBase<GameManager>.Instance.AddTime (fuel);
			UserPrefs.Save ();
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		} else {
			SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.car.destruction.league.3000coins");
		}

	}
}
