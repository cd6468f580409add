/*
 * Runs the driving HUD for one player vehicle. Each physics step it reads steering from one of
 * three schemes chosen by UserPrefs.accelerometerFactor, ramps throttle or reverse while buttons
 * are held, and writes throttle, brake and steer into the target vehicle controller; each late
 * update it shows speed, RPM and gear. Button handlers toggle engine, seatbelt, indicators,
 * hazards, wipers, lights and sports mode in the shared static WheelControllerGenericNew.curStatus
 * and mirror each state on a pair of on/off button objects. Scoring methods build the static msg
 * and pass it to ded_xp or inc_xp, which show the message panel and then fade it. Start assigns
 * the static tweens that several handlers read, so it must run before them.
 */
using UnityEngine;
using System.Collections;

using System;
using CarDerby2017;

public class HUDMenuEventListner : MonoBehaviour
{
	/// <summary>
	/// Turns target.speed into the displayed integer; a speed of 10 shows as 26.
	/// </summary>
	public static float SpeedMultiplier = 2.6f;
	GameObject car;
	public GameObject[] switchableObjects;
	public NewCarManager Manager;
	public EVP.VehicleController target;
	public UISprite healthBar, armorBar;
	public EVP.VehicleManager vm;
	public static string msg = string.Empty;
	/// <summary>
	/// Step added on each physics step to the held-button steering and throttle ramps; at 0.025,
	/// forty steps add 1.0.
	/// </summary>
	float factor = .025f;

	/// <summary>
	/// 1-based index into lights; position 1 is passed to the vehicle as headlights disabled.
	/// </summary>
	int lightsposition = 1;
	int gearposition = 1;
	DeviceOrientation orientation;
	public SteeringWheel steeringWheel;
	AudioSource soundManagerAudio;

	/// <summary>
	/// Unity also calls this before the first Start, so the control layout is applied here first
	/// and again in Start.
	/// </summary>
	void OnEnable ()
	{
		changecontrols ();
		if (target) {
			target.GetComponent<EVP.VehicleAudio> ().MuteSound (false);
		}
	}

	/// <summary>
	/// Mutes the vehicle audio while the HUD is inactive; OnEnable unmutes it.
	/// </summary>
	void OnDisable ()
	{
		changecontrols ();
		if (target) {
			target.GetComponent<EVP.VehicleAudio> ().MuteSound (true);
		}

	}

	void Start ()
	{
		GameManager.isShowTapDaq = true;
		// Assigned here so that the first ShowRespawnButton call has a coroutine to pass to
		// StopCoroutine.
		respawnButtonCoroutine = RespawnButtonCoroutine ();
		if (UserPrefs.isSound) {
			SoundManager.Instance.gameObject.GetComponent<AudioSource> ().mute = false;
			SoundManager.Instance.gameObject.GetComponent<AudioSource> ().enabled = true;
			SoundManager.Instance.gameObject.GetComponent<AudioSource> ().Play ();
		}
		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		armorBar.transform.parent.gameObject.SetActive (false);
		GAManager.Instance.LogProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, "level start", "episode " + UserPrefs.currentEpisode, "level " + UserPrefs.currentLevel, 0);
		orientation = Input.deviceOrientation;
		isBrakePressed = false;
		isReverse = false;
		isAccel = false;
		isLeft = false;
		isRight = false;
		steerPressedTime = 0;
		accelPressedTime = 0;
		brakePressedTime = 0;
		isReset = false;
		rpmSprite.fillAmount = 0;

		SubMenusManager.Instance.SetHud (gameObject);
		changecontrols ();
		// The tweens are static, so whichever HUD instance runs Start last owns them for every
		// handler.
		seatbeltTween = btnseatBeltOff.GetComponent<TweenScale> ();
		leftindiTween = btnleftIndiOff.GetComponent<TweenScale> ();
		rightindiTween = btnrightIndiOff.GetComponent<TweenScale> ();
		engineTween = btnengineOff.GetComponent<TweenScale> ();
		// ini_Status must come before ini_bttns, because ini_bttns sets the indicator buttons from
		// the flags that ini_Status clears.
		ini_Status ();
		ini_bttns ();
		if (Constants.GameMode != Constants.GAME_MODE.FREE_RIDE) {
			StartCoroutine (seatBelt_tutorial ());
		}
		// Indexes the unlock array by episode minus one, so currentEpisode must be at least 1.
		if (Constants.GameMode != Constants.GAME_MODE.FREE_RIDE && UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] == 4) {
			StartCoroutine (signal_Tutorial ());
		}
		CheckForTutorial ();
	}

	public void CheckForTutorial ()
	{
		if (UserPrefs.currentLevel <= 3) {
		}
	}

	/// <summary>
	/// Doubles the volume of soundManagerAudio if that field refers to an object.
	/// </summary>
	void OnDestroy ()
	{
		if (soundManagerAudio)
			soundManagerAudio.volume *= 2f;
	}

	public UIWidget msgPanel;
	public UISprite rpmSprite;
	public UILabel timerLabel;
	public UILabel speedLabel;
	public UILabel gearLabel;
	public UILabel rpmLabel, MinusXPLbl, PlusXPLbl;
	public float time;
	public GameObject leftSteerBtn, rightSteerBtn;
	
	public GameObject[] NewControls,OldControls;

	public GameObject btnFwdDrive, btnRwdDrive, btnleftIndiOn, btnleftIndiOff, btnrightIndiOn, btnrightIndiOff, btnseatBeltOn, btnseatBeltOff, sportsModeOnBtn, sportsModeOffBtn;
	public GameObject btnengineOn, btnengineOff;
	public GameObject horn;
	public GameObject[] lights;
	public GameObject btnwiperOn,btnwiperOff,btnhazardOn,btnhazardOff;
	public GameObject sitButton;

	public GameObject speedometer;

	public GameObject beltOn, beltOff;

	public UIWidget TutorialContainer, TutorialContainer2;
	private UILabel currentTutorialLabel;
	private int currentTutorialLabelNo = 1;
	public UILabel[] TutorialLabels;
	public GameObject ShowTutorialButtons;
	public GameObject CloseTutorialButton;

	/// <summary>
	/// Static input flags: the button handlers write them and FixedUpdate reads them on every step.
	/// </summary>
	public static bool isTutorialShown, isReverse, isAccel, isLeft, isRight, isBrakePressed, seatbelt, leftindi, rightindi;
	bool isTutorialPresent, respawnButtonEnabled;
	public static bool isReset;
	/// <summary>
	/// steerPressedTime is overwritten on each step in modes 0 and 1 and accumulated in mode 2.
	/// </summary>
	public static float steerPressedTime, accelPressedTime, reversePressedTime, brakePressedTime;

	/// <summary>
	/// Flips the hazard buttons once per second and reschedules itself while isHazard holds; when
	/// it goes false the loop stops and the last shown state remains.
	/// </summary>
	IEnumerator hazardson ()
	{
		yield return new WaitForSeconds (1f);
		if (WheelControllerGenericNew.curStatus.isHazard) {
			on = !on;
			btnhazardOn.SetActive (on);
			btnhazardOff.SetActive (!on);
			StartCoroutine (hazardson ());
		}
	}

	/// <summary>
	/// Same one-second blink for the left indicator, which lasts while curStatus.indi is -1.
	/// </summary>
	IEnumerator indiLefton ()
	{
		yield return new WaitForSeconds (1f);
		if (WheelControllerGenericNew.curStatus.indi == -1) {
			lefton = !lefton;
			btnleftIndiOn.SetActive (lefton);
			btnleftIndiOff.SetActive (!lefton);
			StartCoroutine (indiLefton ());
		}
	}

	IEnumerator indirighton ()
	{
		yield return new WaitForSeconds (1f);
		if (WheelControllerGenericNew.curStatus.indi == 1) {
			righton = !righton;
			btnrightIndiOn.SetActive (righton);
			btnrightIndiOff.SetActive (!righton);
			StartCoroutine (indirighton ());
		}
	}

	/// <summary>
	/// Starts the pulsing seatbelt tween half a second later, but only while the belt is still
	/// unfastened.
	/// </summary>
	IEnumerator seatBelt_tutorial ()
	{
		yield return new WaitForSeconds (.5f);
		if (!WheelControllerGenericNew.curStatus.seatbelt) {
			seatbeltTween.enabled = true;
		}
	}

	IEnumerator leftIndi_Tutorial ()
	{
		yield return new WaitForSeconds (.5f);
		leftindiTween.enabled = true;
	}

	IEnumerator rightIndi_Tutorial ()
	{
		yield return new WaitForSeconds (.5f);
		rightindiTween.enabled = true;
	}

	/// <summary>
	/// After three seconds, a right indicator that is still on while the car is not turning right
	/// is switched off through onClickRightIndi, and invalidindi makes indiError use the
	/// invalid-indicator message.
	/// </summary>
	IEnumerator rightIndiOn ()
	{
		yield return new WaitForSeconds (3f);
		if (WheelControllerGenericNew.curStatus.turn != 1 && rightindi) {
			onClickRightIndi ();
			invalidindi = true;
			indiError ();
		}
	}

	IEnumerator leftIndiOn ()
	{
		yield return new WaitForSeconds (3f);
		if (WheelControllerGenericNew.curStatus.turn != -1 && leftindi) {
			onClickLeftIndi ();
			invalidindi = true;
			indiError ();
		}
	}

	/// <summary>
	/// The first check after the belt is fastened awards beltCor once, by clearing isFirstTime. An
	/// unfastened belt deducts on every check, and onPressAccelerateForward starts a check on each
	/// press outside free ride.
	/// </summary>
	IEnumerator SeatBelt_check ()
	{
		yield return new WaitForSeconds (.5f);
		if (WheelControllerGenericNew.curStatus.seatbelt && WheelControllerGenericNew.isFirstTime) {
			WheelControllerGenericNew.isFirstTime = false;
			beltCor ();
		}
		if (!WheelControllerGenericNew.curStatus.seatbelt) {
			beltError ();
		}
	}

	/// <summary>
	/// Only sets msg; it does not call anything that displays it.
	/// </summary>
	IEnumerator signal_Tutorial ()
	{
		yield return new WaitForSeconds (1f);
		msg = "Traffic Signal ahead!";
	}

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step. A time of 125.4 shows as "2 : 05"
	/// (floor of 125.4/60 is 2, remainder 5.4).
	/// </summary>
	void FixedUpdate ()
	{
		time += Time.deltaTime;
		timerLabel.text = string.Format ("{0:0} : {1:00}", Mathf.Floor (time / 60), time % 60);
		// Mode 0 uses the on-screen wheel, mode 1 device tilt and mode 2 the left/right buttons;
		// any other value leaves steerPressedTime unchanged.
		switch (UserPrefs.accelerometerFactor) {
		case 0:
			steerPressedTime = steeringWheel.GetInput ();
			break;
		case 1:
			// Dead zone: a tilt of 0.2 or less either way gives zero steering. Beyond it the steer
			// is x times 1.5, so x = 0.3 gives 0.45.
			if (Input.acceleration.x * 2.0f < -0.4f || Input.acceleration.x * 2.0f > 0.4f) {
				steerPressedTime = Input.acceleration.x * 1.5f;
			} else {
				steerPressedTime = 0;
			}
			break;
		case 2:
			// Accumulates while a button is held; after 20 steps of holding left the value is
			// -0.5. The release handlers reset it to 0.
			if (isLeft) {
				steerPressedTime -= factor;

			} else if (isRight) {
				steerPressedTime += factor;

			}
			break;
		}
		// The sign of steering becomes curStatus.turn, which the indicator checks in leftIndiOn
		// and rightIndiOn compare against.
		if (steerPressedTime > 0) {
			WheelControllerGenericNew.curStatus.turn = 1;
		} else if (steerPressedTime < 0) {
			WheelControllerGenericNew.curStatus.turn = -1;
		} else {
			WheelControllerGenericNew.curStatus.turn = 0;
		}

		// Turn status is updated above even when no vehicle is assigned; vehicle input is not.
		if (target == null)
			return;
		// Accelerate wins over reverse. Throttle grows by factor each step and brakeInput is set
		// to its negative. Reverse sends a negative throttle, so after 10 steps it sends -0.25.
		if (isAccel) {
			accelPressedTime = factor + accelPressedTime;
			reversePressedTime = 0;
			target.throttleInput = accelPressedTime;
			target.brakeInput = -accelPressedTime;
		} else if (isReverse) {
			reversePressedTime = factor + reversePressedTime;
			accelPressedTime = 0;
			target.throttleInput = -reversePressedTime;
			target.brakeInput = 0;
		} else {
			accelPressedTime = 0;
			reversePressedTime = 0;
			target.throttleInput = 0;
			target.brakeInput = 0;
		}
		// Brake sets brakeInput to 1 and clears both ramps, but the throttle already written this
		// step stays.
		if (isBrakePressed) {
			accelPressedTime = 0;
			reversePressedTime = 0;
			target.brakeInput = 1;
		}
		// Values outside [-1, 1] are not passed on, so the vehicle keeps the last in-range steer.
		if (steerPressedTime >= -1 && steerPressedTime <= 1)
			target.steerInput = steerPressedTime;
	}

	/// <summary>
	/// Speed is shown as a truncated magnitude: negative reverse speed is multiplied by the negated
	/// multiplier.
	/// </summary>
	void LateUpdate ()
	{
		if (target == null)
			return;
		if (target.speed > 0)
			speedLabel.text = ((int)(target.speed * SpeedMultiplier)).ToString ();
		else
			speedLabel.text = ((int)(target.speed * (-SpeedMultiplier))).ToString ();
		
		rpmLabel.text = ((int)target.GetComponent<EVP.VehicleVisuals> ().getRPM ()).ToString ();
		gearLabel.text = target.GetComponent<EVP.VehicleAudio> ().simulatedGear.ToString ();
		// A simulated gear of -1 is shown as R.
		if (gearLabel.text.Equals ("-1"))
			gearLabel.text = "R";
	}

	bool soundChanged;
	/// <summary>
	/// Called by name from the iTween in HideLabel on each update.
	/// </summary>
	void updateLabelAlpha (float alpha)
	{
		msgPanel.alpha = alpha;
	}

	/// <summary>
	/// Fades msgPanel from fully visible to hidden over two seconds, after a two-second delay, by
	/// driving updateLabelAlpha on this object.
	/// </summary>
	public void HideLabel ()
	{
		iTween.ValueTo (msgPanel.gameObject, iTween.Hash ("from", 1, "to", 0, "delay", 2, "time", 2,
		                                                  "onupdate", "updateLabelAlpha", "easeType", "easeOutCubic", "OnFinished", "destroyobject", "onupdatetarget", gameObject));
	}

	private void MoveLabel ()
	{
		HideLabel ();
	}

	/// <summary>
	/// Activates the message panel at alpha 0, so later messages only need to raise the alpha.
	/// </summary>
	void ini_Status ()
	{
		org = new Vector3 (msgPanel.transform.localPosition.x, msgPanel.transform.localPosition.y, msgPanel.transform.localPosition.z);
		leftindi = false;
		rightindi = false;
		if (!msgPanel.gameObject.activeSelf)
			msgPanel.gameObject.SetActive (true);
		msgPanel.alpha = 0;
		beltOn.SetActive (false);
		beltOff.SetActive (true);
	}

	/// <summary>
	/// Puts every toggle button back in its default state. With lightsposition at 1 the first
	/// lights entry is shown and the rest are hidden.
	/// </summary>
	public void ini_bttns ()
	{
		seatbeltTween.enabled = false;
		leftindiTween.enabled = false;
		rightindiTween.enabled = false;
		engineTween.enabled = false;
		btnseatBeltOn.SetActive (false);
		btnseatBeltOff.SetActive (true);

		btnleftIndiOn.SetActive (leftindi);
		btnleftIndiOff.SetActive (!leftindi);
		btnrightIndiOn.SetActive (rightindi);
		btnrightIndiOff.SetActive (!rightindi);

		btnwiperOn.SetActive (false);
		btnwiperOff.SetActive (true);

		btnengineOn.SetActive (true);
		btnengineOff.SetActive (false);
	
		sportsModeOffBtn.SetActive (true);
		sportsModeOnBtn.SetActive (false);

		lights [lightsposition - 1].SetActive (true);
		for (int i = 1; i < lights.Length; i++) {
			lights [i].SetActive (false);
		}
	}

	Vector3 org;

	/// <summary>
	/// Counts a mistake, shows the current msg on the minus label and then starts the fade. Any
	/// exception here is discarded.
	/// </summary>
	public void ded_xp ()
	{
		try {
			UserPrefs.mistakes++;
			PlusXPLbl.enabled = false;
			MinusXPLbl.enabled = true;
			MinusXPLbl.text = msg;
			msgPanel.alpha = 1;
			MoveLabel ();
		} catch (Exception) {
		}
	}

	/// <summary>
	/// Like ded_xp but uses the plus label, does not touch the mistake count and has no exception
	/// guard.
	/// </summary>
	public void inc_xp ()
	{
		MinusXPLbl.enabled = false;
		PlusXPLbl.enabled = true;
		PlusXPLbl.text = msg;
		msgPanel.GetComponent<UIWidget> ().alpha = 1;

		msgPanel.alpha = 1;
		MoveLabel ();
	}

	/// <summary>
	/// Each scoring method builds msg from a Constants message, a sign, an XP amount and
	/// Constants.xp, and then shows it.
	/// </summary>
	public void beltError ()
	{
		msg = Constants.msgBeltError + " -" + Constants.beltXP + Constants.xp;
		ded_xp ();
	}

	public void beltCor ()
	{        
		msg = Constants.msgBeltCor + " +" + Constants.beltXP + Constants.xp;
		inc_xp ();
	}

	/// <summary>
	/// invalidindi chooses the invalid-indicator message and is cleared, so the next call defaults
	/// to the missing-indicator message.
	/// </summary>
	public void indiError ()
	{
		if (invalidindi) {
			invalidindi = false;
			msg = Constants.msgIndiError + " -" + Constants.indiXP + Constants.xp;
		} else
			msg = Constants.msgnoIndiError + " -" + Constants.indiXP + Constants.xp;
		ded_xp ();
	}

	public void indiCor ()
	{      
		msg = Constants.msgIndiCor + " +" + Constants.indiXP + Constants.xp;
		inc_xp ();
	}

	public void CrossingError ()
	{      
		msg = Constants.msgNoCrossingError + " -" + Constants.nocrossingXP + Constants.xp;
		ded_xp ();
	}

	public void signalError ()
	{
		msg = Constants.msgSignalError + " -" + Constants.signalXP + Constants.xp;
		ded_xp ();
	}

	public void signalCor ()
	{
		msg = Constants.msgSignalCor + " +" + Constants.signalXP + Constants.xp;
		inc_xp ();
	}

	public void speedError ()
	{     
		msg = Constants.msgSpeedError + " -" + Constants.speedXP + Constants.xp;
		ded_xp ();
	}

	public void collisionError ()
	{
		msg = Constants.msgCollision + " -" + Constants.collisionXP + Constants.xp;
		ded_xp ();
	}

	public void ChangeVehicle ()
	{
		vm.SelectNextVehicle ();
	}

	/// <summary>
	/// Each of modes 0, 1 and 2 shows one set of steering controls and hides the others; other
	/// values change nothing, and exceptions are discarded.
	/// </summary>
	public void changecontrols ()
	{
		try {
			if (UserPrefs.accelerometerFactor == 0) {
				leftSteerBtn.SetActive (false);
				rightSteerBtn.SetActive (false);
				steeringWheel.gameObject.SetActive (true);
				foreach (GameObject g in OldControls) {
					g.SetActive (true);
				}
				foreach (GameObject g in NewControls) {
					g.SetActive (false);
				}
			} else if (UserPrefs.accelerometerFactor == 1) {
				leftSteerBtn.SetActive (false);
				rightSteerBtn.SetActive (false);
				foreach (GameObject g in OldControls) {
					g.SetActive (false);
				}
				foreach (GameObject g in NewControls) {
					g.SetActive (true);
				}
				steeringWheel.gameObject.SetActive (false);
			} else if (UserPrefs.accelerometerFactor == 2) {
				leftSteerBtn.SetActive (true);
				rightSteerBtn.SetActive (true);
				foreach (GameObject g in OldControls) {
					g.SetActive (true);
				}
				foreach (GameObject g in NewControls) {
					g.SetActive (false);
				}
				steeringWheel.gameObject.SetActive (false);
			}
		} catch (Exception) {
		}
	}

	bool on, lefton, righton, invalidindi;

	#region UI_BUTTONS_METHOD

	/// <summary>
	/// Shared by every instance; assigned in Start.
	/// </summary>
	public static TweenScale seatbeltTween, leftindiTween, rightindiTween, engineTween;
	/// <summary>
	/// When true, pressing accelerate sets isReverse instead of isAccel. onClickFwdDrive sets it
	/// true and onClickRwdDrive sets it false.
	/// </summary>
	bool isBackDrive = false;

	/// <summary>
	/// If the engine tutorial pulse is active, it stops here and the seatbelt tutorial follows.
	/// Turning the engine off holds the brake and switches the wipers off; turning it on releases
	/// the brake and plays the start sound.
	/// </summary>
	public void onClickEngine ()
	{
		if (isTutorialShown && engineTween.enabled) {
			engineTween.enabled = false;
			isTutorialShown = false;
			StartCoroutine (seatBelt_tutorial ());
		}

		WheelControllerGenericNew.curStatus.engine = !WheelControllerGenericNew.curStatus.engine;
		btnengineOff.SetActive (!WheelControllerGenericNew.curStatus.engine);
		btnengineOn.SetActive (WheelControllerGenericNew.curStatus.engine);
		if (WheelControllerGenericNew.curStatus.engine) {
			GameManager.Instance.ChangeState (GameManager.SoundState.VEHICLESTARTSOUND);
		}
		if (!WheelControllerGenericNew.curStatus.engine) {
			isBrakePressed = true;
			if (WheelControllerGenericNew.curStatus.isWiper) {
				WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
				target.GetComponent<EVP.VehicleVisuals>().EnableWipers(WheelControllerGenericNew.curStatus.isWiper);
				btnwiperOn.SetActive (WheelControllerGenericNew.curStatus.isWiper);
				btnwiperOff.SetActive (!WheelControllerGenericNew.curStatus.isWiper);
			}
		} else {
			isBrakePressed = false;
		}
	}

	public void onClickHorn ()
	{
		SoundManager.Instance.CarHorn ();
	}

	public void onClickWiper ()
	{
		WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
		btnwiperOn.SetActive (WheelControllerGenericNew.curStatus.isWiper);
		btnwiperOff.SetActive (!WheelControllerGenericNew.curStatus.isWiper);
		target.GetComponent<EVP.VehicleVisuals> ().EnableWipers (WheelControllerGenericNew.curStatus.isWiper);
		SoundManager.Instance.Wiper ();

	}

	public void onClickHazard ()
	{
		WheelControllerGenericNew.curStatus.isHazard = !WheelControllerGenericNew.curStatus.isHazard;
		btnhazardOn.SetActive (WheelControllerGenericNew.curStatus.isHazard);
		btnhazardOff.SetActive (!WheelControllerGenericNew.curStatus.isHazard);
		target.GetComponent<EVP.VehicleVisuals> ().SetHazardIndicators (WheelControllerGenericNew.curStatus.isHazard);
	}

	/// <summary>
	/// Cycles through the lights entries and wraps around: with 3 entries the position goes 1, 2,
	/// 3, 1. Headlights are enabled for any position above 1, and the position is passed along.
	/// </summary>
	public void onClickLights ()
	{
		lights [lightsposition - 1].SetActive (false);
		lightsposition += 1;
		if (lightsposition > lights.Length) {
			lightsposition = 1;
		}
		lights [lightsposition - 1].SetActive (true);
		target.GetComponent<EVP.VehicleVisuals> ().EnableHeadLights (lightsposition > 1 ? true : false, lightsposition);
	}
	
	/// <summary>
	/// Stopping the pulse in episode 1 with unlock value 2 chains the right-indicator tutorial.
	/// SeatBelt_check starts before the toggle but runs 0.5 seconds later, so it sees the new belt
	/// state.
	/// </summary>
	public void onClickSeatBelt ()
	{
		if (seatbeltTween.enabled) {
			seatbeltTween.enabled = false;
			if (Constants.GameMode != Constants.GAME_MODE.FREE_RIDE && UserPrefs.currentEpisode == 1 && UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] == 2)
				StartCoroutine (rightIndi_Tutorial ());
		}
		if (WheelControllerGenericNew.isFirstTime && Constants.GameMode != Constants.GAME_MODE.FREE_RIDE) {
			StartCoroutine (SeatBelt_check ());
		}
		WheelControllerGenericNew.curStatus.seatbelt = !WheelControllerGenericNew.curStatus.seatbelt;
		beltOff.SetActive (!WheelControllerGenericNew.curStatus.seatbelt);
		btnseatBeltOff.SetActive (!WheelControllerGenericNew.curStatus.seatbelt);
		beltOn.SetActive (WheelControllerGenericNew.curStatus.seatbelt);
		btnseatBeltOn.SetActive (WheelControllerGenericNew.curStatus.seatbelt);
	}

	/// <summary>
	/// Left and right flags are mutually exclusive: turning left on clears the right flag and its
	/// buttons. lastIndi remembers the direction last switched on.
	/// </summary>
	public void onClickLeftIndi ()
	{
		if (leftindiTween.enabled) {
			leftindiTween.ResetToBeginning ();
			leftindiTween.enabled = false;
		}
		if (!leftindi) {
			WheelControllerGenericNew.curStatus.indi = -1;
			WheelControllerGenericNew.curStatus.lastIndi = -1;
		} else {
			WheelControllerGenericNew.curStatus.indi = 0;
		}
		leftindi = !leftindi;
		if (rightindi) {
			rightindi = !rightindi;
			btnrightIndiOn.SetActive (rightindi);
			btnrightIndiOff.SetActive (!rightindi);
		}
		btnleftIndiOn.SetActive (leftindi);
		btnleftIndiOff.SetActive (!leftindi);
		target.GetComponent<EVP.VehicleVisuals> ().SetLeftIndicator (leftindi);
	}

	public void onClickRightIndi ()
	{
		if (rightindiTween.enabled) {
			rightindiTween.ResetToBeginning ();
			rightindiTween.enabled = false;
		}
		if (!rightindi) {
			WheelControllerGenericNew.curStatus.indi = 1;
			WheelControllerGenericNew.curStatus.lastIndi = 1;
		} else {
			WheelControllerGenericNew.curStatus.indi = 0;
		}
		rightindi = !rightindi;
		if (leftindi) {
			leftindi = !leftindi;
			btnleftIndiOn.SetActive (leftindi);
			btnleftIndiOff.SetActive (!leftindi);
		}
		btnrightIndiOn.SetActive (rightindi);
		btnrightIndiOff.SetActive (!rightindi);
		target.GetComponent<EVP.VehicleVisuals> ().SetRightIndicator (rightindi);

	}

	/// <summary>
	/// A time scale of 0 stops FixedUpdate and any WaitForSeconds coroutines until something
	/// restores it.
	/// </summary>
	public void onClickPauseButton ()
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		Time.timeScale = 0;
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSED);
	}

	public void onClickCameraButton ()
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		vm.cameraController.NextCameraMode ();
	}

	/// <summary>
	/// isDown is not read; the matching release handler clears the flags.
	/// </summary>
	public void onPressAccelerateForward (bool isDown)
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;

		if (Constants.GameMode != Constants.GAME_MODE.FREE_RIDE) {
			StartCoroutine (SeatBelt_check ());
		}

		if (!isBackDrive) {
			isAccel = true;

		} else {

			isReverse = true;

		}
	}

	/// <summary>
	/// reversePressedTime is not cleared here; FixedUpdate resets it on its next step when neither
	/// flag is set.
	/// </summary>
	public void onReleaseAccelerateForward ()
	{
		if (soundChanged) {
			soundManagerAudio.volume = soundManagerAudio.volume * 4;
			soundChanged = false;
		}
		isAccel = false;
		isReverse = false;

		accelPressedTime = 0;
	}



	/// <summary>
	/// Zeroes accelPressedTime so that after release the throttle ramps up again from the start.
	/// </summary>
	public void onPressBrake (bool isDown)
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		isBrakePressed = true;
		accelPressedTime = 0;
	}

	public void onReleaseBrake ()
	{
		isBrakePressed = false;
	}

	public void onClickFwdDrive ()
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		isBackDrive = true;
	}

	public void onClickRwdDrive ()
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		isBackDrive = false;
	}

	/// <summary>
	/// Sets turn at once; FixedUpdate recomputes it from steerPressedTime on the next step.
	/// </summary>
	public void onPressTurnLeft (bool isDown)
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		isLeft = true;
		WheelControllerGenericNew.curStatus.turn = -1;
	}

	/// <summary>
	/// Resetting steerPressedTime recentres button steering at once instead of ramping it back.
	/// </summary>
	public void onReleaseTurnLeft ()
	{
		steerPressedTime = 0;
		isLeft = false;
		WheelControllerGenericNew.curStatus.turn = 0;
	}

	public void onPressTurnRight (bool isDown)
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		isRight = true;
		WheelControllerGenericNew.curStatus.turn = 1;
	}

	public void onReleaseTurnRight ()
	{
		steerPressedTime = 0;
		isRight = false;
		WheelControllerGenericNew.curStatus.turn = 0;
	}

	/// <summary>
	/// Flips sports mode in the shared status, swaps its buttons and passes the new state to the
	/// vehicle controller.
	/// </summary>
	public void ToggleSportsMode ()
	{
		WheelControllerGenericNew.curStatus.sportsMode = !WheelControllerGenericNew.curStatus.sportsMode;
		sportsModeOffBtn.SetActive (!WheelControllerGenericNew.curStatus.sportsMode);
		sportsModeOnBtn.SetActive (WheelControllerGenericNew.curStatus.sportsMode);
		target.SportsModeStatus (WheelControllerGenericNew.curStatus.sportsMode);
	}
	public void onPressRespawn (bool isDown)
	{
		if (GameManager.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY)
			return;
		target.gameObject.GetComponent<WheelControllerGenericNew> ().Respawn ();
	}
	#endregion UI_BUTTONS_METHOD


	/// <summary>
	/// Below level 3 the second tutorial panel opens with the camera idle; otherwise the countdown
	/// animation starts at once.
	/// </summary>
	public void StartTutorial ()
	{
		if (UserPrefs.currentLevel < 3) {
			TutorialContainer2.gameObject.SetActive (true);
			Camera.main.GetComponent<CarDerby2017.CameraController> ().cameraType = CarDerby2017.CameraType.Idle;
		} else {
			Camera.main.GetComponent<CarDerby2017.GameStartAnim> ().Start321Animation ();
		}
	}

	/// <summary>
	/// Skipping the first tutorial records it as shown and moves on to the second panel.
	/// </summary>
	public void OnClickSkipTutorial ()
	{
		TutorialContainer.gameObject.SetActive (false);
		UserPrefs.isTutorialShown = true;
		TutorialContainer2.gameObject.SetActive (true);
	}

	/// <summary>
	/// Closes the second panel, switches the camera to its round view and starts the countdown.
	/// </summary>
	public void OnClickSkipTutorial2 ()
	{
		TutorialContainer2.gameObject.SetActive (false);
		Camera.main.GetComponent<CarDerby2017.CameraController> ().cameraType = CarDerby2017.CameraType.GivingRoundView;
		Camera.main.GetComponent<CarDerby2017.GameStartAnim> ().Start321Animation ();
	}

	/// <summary>
	/// currentTutorialLabelNo counts the labels shown so far. With 4 labels: at count 3 the buttons
	/// swap to close, label 4 is shown and the count becomes 4; the next call closes the container.
	/// </summary>
	public void OnClickNextTutorial ()
	{
		if (currentTutorialLabelNo + 1 == TutorialLabels.Length) {
			ShowTutorialButtons.SetActive (false);
			CloseTutorialButton.SetActive (true);
		}
		if (currentTutorialLabelNo >= TutorialLabels.Length) {
			TutorialContainer.gameObject.SetActive (false);
			UserPrefs.isTutorialShown = true;
		} else {
			if (TutorialLabels [currentTutorialLabelNo - 1].gameObject) {
				TutorialLabels [currentTutorialLabelNo - 1].gameObject.SetActive (false);
			}
			TutorialLabels [currentTutorialLabelNo].gameObject.SetActive (true);
			currentTutorialLabelNo++;
		}
	}

	public void ToggleSwitchableObjects (bool check)
	{
		foreach (GameObject g in switchableObjects) {
			g.SetActive (check);
		}
	}

	public void OnParkingComplete ()
	{
	}

	/// <summary>
	/// All three button states get the same sprite, so the button looks the same when pressed or
	/// hovered.
	/// </summary>
	public void EnterButtonSprite ()
	{
		sitButton.GetComponent<UIButton> ().normalSprite = "enter-up";
		sitButton.GetComponent<UIButton> ().pressedSprite = "enter-up";
		sitButton.GetComponent<UIButton> ().hoverSprite = "enter-up";
	}

	public void stopButtonSprite ()
	{
		sitButton.GetComponent<UIButton> ().normalSprite = "stop-up";
		sitButton.GetComponent<UIButton> ().pressedSprite = "stop-up";
		sitButton.GetComponent<UIButton> ().hoverSprite = "stop-up";
	}

	public void ExitButtonSprite ()
	{
		sitButton.GetComponent<UIButton> ().normalSprite = "exit-up";
		sitButton.GetComponent<UIButton> ().pressedSprite = "exit-up";
		sitButton.GetComponent<UIButton> ().hoverSprite = "exit-up";
	}

	/// <summary>
	/// Forwards the press to the player, if one exists.
	/// </summary>
	public void ToggleSitButton ()
	{
		if (ManagerOperations.instance.personAccounts.player)
			ManagerOperations.instance.personAccounts.player.SitButtonPressed ();
	}

	/// <summary>
	/// The button is shown with its animator off. Busy hides it, and Drive hides it in episode 1
	/// level 1. A mode not listed keeps the current sprite.
	/// </summary>
	public void ToggleButtonForSit (PersonMode person)
	{
		sitButton.SetActive (true);
		sitButton.GetComponent<Animator> ().enabled = false;
		switch (person) {
		case PersonMode.FreeWalk:
			EnterButtonSprite ();
			break;
		case PersonMode.Busy:
			sitButton.SetActive (false);
			break;
		case PersonMode.Drive:
			if (UserPrefs.currentLevel == 1 && UserPrefs.currentEpisode == 1) {
				sitButton.SetActive (false);
			} else {
				ExitButtonSprite ();
			}
			break;
		case PersonMode.WalkTowardsCar:
			stopButtonSprite ();
			break;
		}
	}

	/// <summary>
	/// Any health below 0.99 hides the armour bar. The health bar is hidden only at exactly 0; a
	/// value of 0.5 hides the armour bar and half-fills the health bar.
	/// </summary>
	public void SetCurrentHealth (float newHealth)
	{
		if (newHealth < 0.99f) {
			armorBar.transform.parent.gameObject.SetActive (false);
		}
		if (newHealth == 0) {
			healthBar.transform.parent.gameObject.SetActive (false);
		} else {
			healthBar.transform.parent.gameObject.SetActive (true);
		}
		healthBar.fillAmount = newHealth;
	}

	/// <summary>
	/// Armour at 0.01 or less hides its bar; the fill amount is set either way.
	/// </summary>
	public void SetCurrentArmor (float newArmor)
	{
		if (newArmor <= 0.01f) {
			armorBar.transform.parent.gameObject.SetActive (false);
		} else {
			armorBar.transform.parent.gameObject.SetActive (true);
		}
		armorBar.fillAmount = newArmor;
	}

	public GameObject respawnButton;

	IEnumerator respawnButtonCoroutine;
	/// <summary>
	/// Zeroing both values hides both bars through the setters.
	/// </summary>
	public void ResetHealthAndArmor ()
	{
		SetCurrentArmor(0);
		SetCurrentHealth(0);
	}
	
	public void OnRespawnButtonPressed() {
		ManagerOperations.instance.carAccounts.RepositionPlayerCar();
		respawnButton.SetActive(false);
	}

	/// <summary>
	/// Ignored while the button is already showing. Otherwise the old coroutine is stopped and a
	/// fresh enumerator is started, because an enumerator that has finished cannot run again.
	/// </summary>
	public void ShowRespawnButton () {
		if(respawnButtonEnabled ) return;
		StopCoroutine(respawnButtonCoroutine);
		respawnButtonCoroutine = RespawnButtonCoroutine ();
		StartCoroutine(respawnButtonCoroutine);
	}

	/// <summary>
	/// Shows the button for two seconds of scaled time, so a paused game keeps it visible.
	/// </summary>
	public IEnumerator RespawnButtonCoroutine() {
		respawnButton.SetActive(true);
		respawnButtonEnabled = true;
		yield return new WaitForSeconds (2f);
		respawnButton.SetActive(false);
		respawnButtonEnabled = false;
	}
}
