/*
 * Runs the main menu: choosing a game mode, opening settings, the shop and social links, and
 * buying or restoring unlocks. Every mode handler follows the same pattern. If that mode's flag in
 * UserPrefs.modesUnlockArray is set, it stores the mode in Constants.GameMode, logs an event,
 * advances with MenuManager and plays a click sound when sound is on. Otherwise it switches
 * GameManager to UNLOCKMODES and records the mode in UnlockModesEventListner.mode. Awake hides the
 * unlock popup and applies the lock state. Start may then unlock index 1 and refresh again.
 */
using UnityEngine;
using CarDestructionLeague;

public class MainMenuEventListner : MonoBehaviour
{
	public GameObject socialPanel;
	public GameObject SocialBtn;
	/// <summary>
	/// Set once the share panel has slid out; nothing in this class clears it, so the slide happens
	/// only once.
	/// </summary>
	private bool isSharePanelShown;
	
	public UILabel coinsLabel;
	
	public GameObject modeunlockPopup;
	
	public GameObject unlockAllBtn;
	
	public GameObject restoreBtn;
	
	public GameObject FunlockSprite;
	
	public GameObject KidslockSprite;
	
	public GameObject InvinciblelockSprite;
	
	public GameObject FreelockSprite;
	
	public GameObject FreeSprite;

	void Start ()
	{
		// Example: with unlockLevelsArrays[0] at 6, flag 1 becomes true and RefreshStatus swaps
		// the free-mode lock sprite for the unlocked one. The flag is not saved here.
		if (!UserPrefs.modesUnlockArray[1] && UserPrefs.unlockLevelsArrays[0] > 5) {
			UserPrefs.modesUnlockArray [1] = true;
			RefreshStatus ();
		}
	}
		
	void Awake()
	{
		modeunlockPopup.SetActive(false);
		
		RefreshStatus ();
	}
	
	
	/// <summary>
	/// Only hides or shows elements for the unlocked case; it never restores the locked look, so
	/// that look comes from the scene's initial setup.
	/// </summary>
	public void RefreshStatus(){
		
		if (UserPrefs.isAllUnlocked) {
			unlockAllBtn.SetActive (false);
			restoreBtn.SetActive(false);
		} 
		
		// Index 1 drives the free-mode sprites. The same flag also gates KidsModeClicked.
		if(UserPrefs.modesUnlockArray[1]){
				FreelockSprite.SetActive(false);
				FreeSprite.SetActive(true);
		}
	
	}
	
	
	void Update ()
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString ();
	}
	
	public void Play ()
	{		
		GAManager.Instance.LogDesignEvent ("MainMenu:Play");
		MenuManager.Instance.SwitchNextMenu();
		
		if (UserPrefs.isSound) {
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot (SoundManager.Instance.buttonClickSound);
		}
	}
	
	public void ShowSettings ()
	{		
		GAManager.Instance.LogDesignEvent ("MainMenu:Settings");
		
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSETTINGS);
	}
	
	
	public void ShowSharePanel ()
	{
		if (!isSharePanelShown) {
			
			// Disabling the collider blocks further taps during and after the slide.
			SocialBtn.GetComponent<BoxCollider>().enabled = false;
			
			socialBtnAction (true);
			
			
			isSharePanelShown = true;
		}
	}
	
	public void ShowShopMenu ()
	{
		GAManager.Instance.LogDesignEvent ("MainMenu:Shop");
		
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
	}
	
	public void MoreGames ()
	{
		GAManager.Instance.LogDesignEvent ("MainMenu:MoreGames");
		
		// Amazon builds open their store link directly; other builds set the popup text and then
		// switch to the MOREGAMES state.
		if (UserPrefs.isAmazonBuild) {
			Application.OpenURL ("amzn://apps/android?s=com.brilaro");
		} else {
			Constants.POPUP_MESSAGE = "EXPLORE MORE GAMES FROM BRILARO";			
			GameManager.Instance.ChangeState (GameManager.GameState.MOREGAMES);		
		}
	}
	
	public void Fb ()
	{
		GAManager.Instance.LogDesignEvent ("MainMenu:Facebook");

		Application.OpenURL ("http://www.facebook.com/examplegamestudio");
	}
	
	public void Tweet ()
	{
		GAManager.Instance.LogDesignEvent ("MainMenu:Twitter");

		Application.OpenURL ("http://www.twitter.com/Brilaro");
	}
	
	public void NormalModeClicked(){
				
		Constants.GameMode=Constants.GAME_MODE.NORMAL;
			
		GAManager.Instance.LogDesignEvent ("MainMenu:NormalMode");
		
		MenuManager.Instance.SwitchNextMenu();
		
		if(UserPrefs.isSound){
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot(SoundManager.Instance.buttonClickSound);
		}

	}
	
	public void FunModeClicked(){
		
		// Fun mode is gated by flag 2.
		if(UserPrefs.modesUnlockArray[2]){
		
		Constants.GameMode=Constants.GAME_MODE.FUN;
			
		GAManager.Instance.LogDesignEvent ("MainMenu:FunMode");
		
		MenuManager.Instance.SwitchNextMenu();
		
		if(UserPrefs.isSound){
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot(SoundManager.Instance.buttonClickSound);
		}
		
		} 
		else{	
			GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKMODES);		
			// The requested mode is recorded after the state change so the unlock screen can tell
			// which mode to offer.
			UnlockModesEventListner.mode=Constants.GAME_MODE.FUN;
		
		}

	}
	
	public void FreeModeClicked(){
		
		if(UserPrefs.modesUnlockArray[1]){
		
		Constants.GameMode=Constants.GAME_MODE.FREE;
			
		GAManager.Instance.LogDesignEvent ("MainMenu:FreeMode");
		
		MenuManager.Instance.SwitchNextMenu();
		
		if(UserPrefs.isSound){
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot(SoundManager.Instance.buttonClickSound);
		}
		
		} 
		else{	
			GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKMODES);		
			UnlockModesEventListner.mode=Constants.GAME_MODE.FREE;
		
		}

	}
	
	
	
	public void KidsModeClicked(){
		
		if(UserPrefs.modesUnlockArray[1]){
		
		Constants.GameMode=Constants.GAME_MODE.KIDS;
			
		GAManager.Instance.LogDesignEvent ("MainMenu:KidsMode");
		
		MenuManager.Instance.SwitchNextMenu();
		
		if(UserPrefs.isSound){
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot(SoundManager.Instance.buttonClickSound);
		}
		
		} 
		else{	
			GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKMODES);		
			UnlockModesEventListner.mode=Constants.GAME_MODE.KIDS;
		
		}

	}
	
	public void InvincibleModeClicked(){
		
		// Invincible mode is gated by flag 3.
		if(UserPrefs.modesUnlockArray[3]){
		
		Constants.GameMode=Constants.GAME_MODE.INVINCIBLE;
			
		GAManager.Instance.LogDesignEvent ("MainMenu:InvincibleMode");
		
		MenuManager.Instance.SwitchNextMenu();
		
		if(UserPrefs.isSound){
			SoundManager.Instance.gamePlayEffectsSource.PlayOneShot(SoundManager.Instance.buttonClickSound);
		}
		
		} 
		else{	
			GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKMODES);		
			UnlockModesEventListner.mode=Constants.GAME_MODE.INVINCIBLE;
		}
		
	}
	
	public void onClickRestore ()
	{
		// Restore and unlock-all are both ignored once everything is already unlocked.
		if (!UserPrefs.isAllUnlocked) {
			GameManager.Instance.Restore ();
			
		} 
	}
	
	public void onClickUnlockAll ()
	{
		if (!UserPrefs.isAllUnlocked) {
			
			GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKALL);
		} 
	}
	
	public void onClickQueryInventory ()
	{
	}
	
	/// <summary>
	/// Moves the panel relative to its current world-space y, 0.8 units down when pressed and up
	/// otherwise, so repeated calls with the same argument keep shifting it. This class only ever
	/// passes true.
	/// </summary>
	private void socialBtnAction (bool isPressed)
	{
		if (isPressed) {
			SocialBtn.GetComponentInChildren<UISprite> ().spriteName = "share-p";
			iTween.MoveTo (this.socialPanel, iTween.Hash ("y", socialPanel.transform.position.y - 0.8f, "time", 0.4, "easetype", iTween.EaseType.easeInOutCubic));
		} else { 
			SocialBtn.GetComponentInChildren<UISprite> ().spriteName = "share-up";
			iTween.MoveTo (this.socialPanel, iTween.Hash ("y", socialPanel.transform.position.y + 0.8f, "time", 0.4, "easetype", iTween.EaseType.easeInOutCubic));
		}
		
	}
	
	
	public void onClickCross ()
	{
		// Closes the mode-unlock popup only if it is currently showing.
		if(this.modeunlockPopup.activeSelf){
			this.modeunlockPopup.SetActive (false);
		}
	}
}
