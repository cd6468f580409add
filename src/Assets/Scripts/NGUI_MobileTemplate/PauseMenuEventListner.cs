/*
 * Pause menu during gameplay. OnEnable sets the ManagerOperations pause flag; OnDestroy clears it,
 * resumes vehicle sound when enabled and re-shows the HUD that Start hid. Control buttons write
 * UserPrefs.accelerometerFactor (0 steer, 1 tilt, 2 touch), and InitializeControls redraws the
 * three icons with the chosen one highlighted. The sound toggle flips UserPrefs.isSound and saves.
 * Restart, resume and exit each change game state and turn sound back on if isAudioDisabled is
 * set.
 */
using UnityEngine;
using CarDerby2017;

public class PauseMenuEventListner : MonoBehaviour
{
	public GameObject soundBtn;

	public GameObject touchControl;
	public GameObject steerControl;
	public GameObject tiltControl;

	void Start ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud ();

		SetSoundButtonState ();
		InitializeControls ();
	}
	/// <summary>
	/// OnEnable runs before Start and again on each reactivation.
	/// </summary>
	void OnEnable()
	{
		ManagerOperations.instance.gamePaused = true;
    }
	void OnDestroy ()
	{
		ManagerOperations.instance.gamePaused = false;
        if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.PlayVehicleSound ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);

		}
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();


	}

	public void ChangeControlToSteer ()
	{
		UserPrefs.accelerometerFactor = 0;
		InitializeControls ();
	}

	public void ChangeControlToTilt ()
	{
		UserPrefs.accelerometerFactor = 1;
		InitializeControls ();
	}

	public void ChangeControlToTouch ()
	{
		UserPrefs.accelerometerFactor = 2;
		InitializeControls ();
	}

	public void ToggleSound ()
	{
		if (UserPrefs.isSound) {
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
			// The button's UIPlaySound is enabled only while muted and disabled when sound is on.
			soundBtn.GetComponent<UIPlaySound> ().enabled = true;

			UserPrefs.isSound = false;
			// Sprite names "on" and "of" must exist in the atlas.
			soundBtn.GetComponentInChildren<UISprite> ().spriteName = "of";
		} else {
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
			UserPrefs.isSound = true;
			soundBtn.GetComponent<UIPlaySound> ().enabled = false;
			soundBtn.GetComponentInChildren<UISprite> ().spriteName = "on";
		}

		UserPrefs.Save ();
	}

	void SetSoundButtonState ()
	{
		if (UserPrefs.isSound) {
			soundBtn.GetComponentInChildren<UISprite> ().spriteName = "on";
		} else {
			soundBtn.GetComponentInChildren<UISprite> ().spriteName = "of";
		}
	}

	/// <summary>
	/// The "-p" sprite marks the active scheme; values other than 0, 1 or 2 leave all icons as they
	/// are.
	/// </summary>
	public void InitializeControls ()
	{
		if (UserPrefs.accelerometerFactor == 0) {
			steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering-p";
			tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt";
			touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch";
		} else if (UserPrefs.accelerometerFactor == 1) {
			tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt-p";
			touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch";
			steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering";
		} else if (UserPrefs.accelerometerFactor == 2) {
			touchControl.GetComponentInChildren<UISprite> ().spriteName = "touch-p";
			steerControl.GetComponentInChildren<UISprite> ().spriteName = "steering";
			tiltControl.GetComponentInChildren<UISprite> ().spriteName = "tilt";
		}
	}

	public void onClickRestart ()
	{
        // Hides the on-screen controls, saves, restores time, tears down the HUD, then shows the
        // Loading prefab from Resources.
        ManagerOperations.instance.CNCControls.SetActive(false);
        SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		UserPrefs.Save ();
		Time.timeScale = 1;
		Resources.UnloadUnusedAssets ();
		SingeltonBase<SubMenusManager>.Instance.DestroyHud ();
		Resources.UnloadUnusedAssets ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
		Instantiate (Resources.Load ("MenusNew/Loading"));
	}

	public void onClickResume ()
	{
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();
		Time.timeScale = 1;
		UserPrefs.Save ();
		Time.timeScale = 1;
		// Returns to whatever state was active before the pause.
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}

	}

	public void onClickExit ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		Time.timeScale = 1;
		// Silences the engine before leaving gameplay for the main menu.
		SingeltonBase<SoundManager>.Instance.vehicleEngineSoundSource.volume = 0;
		Resources.UnloadUnusedAssets ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}
}
