/*
 * Runs the settings menu. On Start it paints the sound, control-scheme and graphics-quality
 * buttons from the saved UserPrefs values. Each button handler writes the chosen value into
 * UserPrefs, logs an analytics design event, then repaints the related group of sprites.
 * accelerometerFactor uses 0, 1 and 2 for steer, tilt and touch. resolution uses 0, 1 and 2 for
 * high, medium and low. Of these handlers, only ToggleSound calls UserPrefs.Save.
 */
using UnityEngine;
using CarDestructionLeague;


public class LevelSettingsMenuEventListner : MonoBehaviour
{

	public UILabel coinsLabel;
	public GameObject soundBtn;
	public GameObject touchControl;
	public GameObject steerControl;
	public GameObject tiltControl;

	public GameObject high;
	public GameObject med;
	public GameObject low;
	
	
	void Start ()
	{
		SetSoundButtonState ();
		InitializeControls ();
		ChangeRes();
	}
	
	void OnDestroy ()
	{
	}
	
	/// <summary>
	/// Rewritten every frame, so coin changes made elsewhere, such as a store purchase, show up
	/// without an explicit refresh.
	/// </summary>
	void Update ()
	{
		this.coinsLabel.text = UserPrefs.totalCoins.ToString ();
	}
	
	public void ShowShopMenu ()
	{		
		GAManager.Instance.LogDesignEvent ("MainMenu:Shop");
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
	}
	
	
	/// <summary>
	/// Frees assets no longer referenced before switching the game state back to the main menu.
	/// </summary>
	public void HideMenu ()
	{
		Resources.UnloadUnusedAssets ();
		
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
	}
	
	
	public void ChangeControlToSteer ()
	{
		// Only the in-memory preference is changed here; it is not saved in this method.
		UserPrefs.accelerometerFactor = 0;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Controls:Steer");
		InitializeControls ();
	}


	
	
	public void ChangeControlToTilt ()
	{
		UserPrefs.accelerometerFactor = 1;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Controls:Tilt");
		InitializeControls ();
	}
	


	public void ChangeControlToTouch ()
	{
		UserPrefs.accelerometerFactor = 2;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Controls:Touch");
		InitializeControls ();
	}
	
	/// <summary>
	/// Flips isSound and tells GameManager to mute or unmute. While muted, the button's UIPlaySound
	/// component is enabled; when sound is turned on, it is disabled. The sprite is swapped to
	/// match, and the new setting is saved.
	/// </summary>
	public void ToggleSound ()
	{
		if (UserPrefs.isSound) {
			GameManager.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
			this.soundBtn.GetComponent<UIPlaySound> ().enabled = true;
			UserPrefs.isSound = false;
			this.soundBtn.GetComponentInChildren<UISprite> ().spriteName = "of";
		} else {
			GameManager.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
			UserPrefs.isSound = true;
			this.soundBtn.GetComponent<UIPlaySound> ().enabled = false;
			this.soundBtn.GetComponentInChildren<UISprite> ().spriteName = "on";
		}
		
		UserPrefs.Save ();
	}
	
	
	/// <summary>
	/// Sets only the sprite, not the UIPlaySound component.
	/// </summary>
	private void SetSoundButtonState ()
	{		
		if (UserPrefs.isSound) {
			this.soundBtn.GetComponentInChildren<UISprite> ().spriteName = "on";
		} else {
			this.soundBtn.GetComponentInChildren<UISprite> ().spriteName = "of";
		}
	}
	
	/// <summary>
	/// Marks the selected scheme with its "-p" sprite and resets the other two to plain sprites. A
	/// value outside 0 to 2 leaves all three sprites unchanged.
	/// </summary>
	public void InitializeControls ()
	{
		if (UserPrefs.accelerometerFactor == 0) {
			this.steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering-p";
			this.tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt";
			this.touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch";
		} else if (UserPrefs.accelerometerFactor == 1) {
			this.tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt-p";
			this.touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch";
			this.steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering";
		} else if (UserPrefs.accelerometerFactor == 2) {
			this.touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch-p";
			this.steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering";
			this.tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt";
        } 
		
	}


	public void ChangeRestoHigh ()
	{
		UserPrefs.resolution = 0;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Graphics:High");
		ChangeRes ();
	}
	
	public void ChangeRestoMed ()
	{
		UserPrefs.resolution = 1;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Graphics:Med");
		ChangeRes ();
	}
	
	public void ChangeRestoLow ()
	{
		UserPrefs.resolution = 2;
		GAManager.Instance.LogDesignEvent ("SettingsMenu:Graphics:Low");
		ChangeRes ();
	}
	
	/// <summary>
	/// Repaints the graphics buttons so that only the selected level uses an "on" sprite. As with
	/// controls, a value outside 0 to 2 changes nothing.
	/// </summary>
	public void ChangeRes ()
	{
		if (UserPrefs.resolution == 0) {
			this.high.GetComponentInChildren<UISprite> ().spriteName = "hign-on";
			this.med.GetComponentInChildren<UISprite> ().spriteName = "medium-off";
			this.low.GetComponentInChildren<UISprite> ().spriteName = "low-off";
			
		} else if (UserPrefs.resolution == 1) {
			this.high.GetComponentInChildren<UISprite> ().spriteName = "high-off";
			this.med.GetComponentInChildren<UISprite> ().spriteName = "medium-on";
			this.low.GetComponentInChildren<UISprite> ().spriteName = "low-off";
			
		} else if (UserPrefs.resolution == 2) {
			this.high.GetComponentInChildren<UISprite> ().spriteName = "high-off";
			this.med.GetComponentInChildren<UISprite> ().spriteName = "medium-off";
			this.low.GetComponentInChildren<UISprite> ().spriteName = "low-on";
		}
	}

}
