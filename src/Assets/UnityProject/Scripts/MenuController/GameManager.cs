/*
 * Tracks the current and previous game state, and reacts to a state change by opening or closing a
 * screen prefab, loading the menus scene or showing an ad. Only one popup is held at a time:
 * opening a new one destroys the last. The SoundState overloads mute or play sounds through
 * SoundManager. It also adjusts saved coins, gives the HUD time back, and routes store purchases
 * and restores to a result screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CarDestructionLeague;
using UnityEngine;

// The game's states: each change is recorded, and those with a screen open it.
public class GameManager : SingeltonBase<GameManager>
{
	public enum GameState
	{
		MAINMENU,
		LOADING,
		GAMEPLAY,
		GAMEPLAYEXIT,
		PAUSED,
		LEVELCOMPLETE,
		CRASHED,
		REVIVE,
		LEVELFAILUPGRADEVEHICLE,
		TIMEOVER,
		LEVELSKIP,
		LEVELSETTINGS,
		STORE,
		SHOWAD,
		LOCKEDLEVELUNLOCK,
		LEVELNOTUNLOCKED,
		UNLOCKALLLEVELS,
		UNLOCKALL,
		UNLOCKMODES,
		MOREGAMES,
		RATEUS,
		TWEETDAILOG,
		EPISODEMENU,
		MODESELECTIONMENU,
		VEHICLESELECTIONMENU
	}

	public enum SoundState
	{
		BUTTONCLICKSOUND,
		APPLAUSESOUND,
		LEVELSUCCESSSOUND,
		LEVELFAILSOUND,
		VEHICLESTARTSOUND,
		MUTESOUND,
		UNMUTESOUND
	}

	public static bool isShowTapDaq;

	// The states that open a screen, and the screen's prefab in Resources.
	private static readonly Dictionary<GameState, string> screens = new Dictionary<GameState, string> {
		{ GameState.PAUSED, "MenusNew/Paused" },
		{ GameState.LEVELCOMPLETE, "MenusNew/LevelComplete" },
		{ GameState.CRASHED, "MenusNew/LevelCrash" },
		{ GameState.LEVELFAILUPGRADEVEHICLE, "MenusNew/LevelFailUpgradeVehicle" },
		{ GameState.TIMEOVER, "MenusNew/OutOfTime" },
		{ GameState.LEVELSETTINGS, "MenusNew/LevelSettings" },
		{ GameState.STORE, "MenusNew/Store" }
	};

	/// <summary>
	/// Both states start at MAINMENU; only ChangeState(GameState) moves the old current value into
	/// previousState.
	/// </summary>
	private GameState currentState = GameState.MAINMENU;
	private GameState previousState = GameState.MAINMENU;
	private GameObject popup;

	public GameState GetCurrentGameState ()
	{
		return currentState;
	}

	public GameState GetPreviousGameState ()
	{
		return previousState;
	}

	/// <summary>
	/// Sets the state alone: previousState, screens and saving are untouched.
	/// </summary>
	public void SetCurrentGameState (GameState state)
	{
		currentState = state;
	}

	public void ChangeState (SoundState sound, GameState state)
	{
		// The sound plays before the state changes, so a click is heard even when the change loads
		// a scene.
		ChangeState (sound);
		ChangeState (state);
	}

	public void ChangeState (SoundState sound)
	{
		// Mute and unmute always apply; every other sound plays only when UserPrefs.isSound is on.
		if (sound == SoundState.MUTESOUND || sound == SoundState.UNMUTESOUND) {
			SingeltonBase<SoundManager>.Instance.Mute (sound == SoundState.MUTESOUND);
		} else if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.Play (sound);
		}
	}

	public void ChangeState (GameState state)
	{
		// The previous state is recorded and prefs are saved on every change, including one to the
		// same state.
		previousState = currentState;
		currentState = state;
		UserPrefs.Save ();

		string screen;
		// A state in the screens table opens its screen and returns at once, so the switch below
		// handles only states without a screen; states in neither do nothing further.
		if (screens.TryGetValue (state, out screen)) {
			OpenPopup (screen);
			return;
		}
		switch (state) {
		case GameState.GAMEPLAY:
			ClosePopup ();
			break;
		case GameState.MAINMENU:
			ClosePopup ();
			StartCoroutine (ShowMainMenu ());
			break;
		case GameState.GAMEPLAYEXIT:
			// The popup reference is not cleared here, because loading the scene is left to handle
			// that.
			Application.LoadLevel ("MenusScene");
			break;
		case GameState.SHOWAD:
			if (!UserPrefs.isIgnoreAds) {
				UnityAdsHelper.ShowAd ("video");
			}
			break;
		}
	}

	private void OpenPopup (string path)
	{
		// Closing first keeps the popup field pointing at the single open screen.
		ClosePopup ();
		popup = (GameObject)Instantiate (Resources.Load (path));
	}

	private void ClosePopup ()
	{
		if (popup) {
			Destroy (popup);
		}
		popup = null;
	}

	// A menus scene that is being loaded comes up first.
	private IEnumerator ShowMainMenu ()
	{
		// Waiting one frame lets the newly loaded menus scene come up before the popup is shown.
		// The flag is cleared and saved before showing, so the popup appears once.
		yield return null;
		if (UserPrefs.isNewEpisodeUnlocked) {
			UserPrefs.isNewEpisodeUnlocked = false;
			UserPrefs.Save ();
			Instantiate (Resources.Load ("MenusNew/NewEpisodeUnlocked"));
		}
	}

	public void AddCoins (int coins)
	{
		UserPrefs.totalCoins += coins;
		UserPrefs.Save ();
	}

	public void SubtractCoins (int coins)
	{
		UserPrefs.totalCoins -= coins;
		UserPrefs.Save ();
	}

	// Gives the level's clock, the HUD's time, that many seconds back.
	public void AddTime (int seconds)
	{
		GameObject hud = SingeltonBase<SubMenusManager>.Instance.hud;
		if (hud) {
			// HUD time counts up, so subtracting seconds gives time back: 10 seconds from 55
			// leaves 45. Nothing happens when there is no HUD.
			hud.GetComponent<HUDMenuEventListner> ().time -= seconds;
		}
	}

	public void PurchasePackage (string productId)
	{
		SingeltonBase<StoreManager>.Instance.Purchase (productId, OnPurchased);
	}

	private void OnPurchased (string productId, bool paid)
	{
		// The product's position in productIdentifiers picks its coin amount; an unknown id gives
		// -1 and adds no coins, but a paid purchase still reports success.
		int package = Array.IndexOf (LevelBuyCoinListener.productIdentifiers, productId);
		if (paid && package >= 0) {
			AddCoins (LevelBuyCoinListener.productIdentifiersAmount [package]);
		}
		ShowPurchaseResult (paid ? "Purchase successful!" : "Purchase failed: nothing was bought.");
	}

	public void Restore ()
	{
		// The message depends only on whether any product came back.
		SingeltonBase<StoreManager>.Instance.Restore (restored => ShowPurchaseResult (restored.Length > 0 ? "Purchases restored." : "Nothing to restore."));
	}

	private void ShowPurchaseResult (string message)
	{
		GameObject result = (GameObject)Instantiate (Resources.Load ("MenusNew/IAPResult"));
		result.GetComponent<IAPResultHandler> ().SetText (message);
	}
}
