/*
 * Builds its own audio at Awake and plays the game's sounds through it. Music loops on a source on
 * this object, while effects and the engine each get a source on a child object. Clips load from
 * Resources under "Sounds/". Play routes each SoundState to one of those sources, and Mute reaches
 * all three. Music starts muted when UserPrefs.isSound is false.
 */
using UnityEngine;

// The music on its own AudioSource, the game's effects and the vehicle's engine.
public class SoundManager : SingeltonBase<SoundManager>
{
	public AudioSource vehicleEngineSoundSource;
	public AudioSource gamePlayEffectsSource;
	public AudioClip buttonClickSound, applauseSound, levelSuccessSound, levelFailSound, vehicleStartSound, hornSound, wiperSound;

	protected override void Awake ()
	{
		// base.Awake must run first so this becomes Instance; it destroys the previous
		// SoundManager's object, with that one's music and child sources.
		base.Awake ();
		// The music source sits on this object itself, not on a child; Mute still reaches it
		// because GetComponentsInChildren includes the object's own components.
		AudioSource music = gameObject.AddComponent<AudioSource> ();
		music.clip = Load ("Music");
		music.loop = true;
		// Each call adds a new child object, replacing any source set on these fields in the
		// inspector.
		gamePlayEffectsSource = NewSource ("Effects");
		vehicleEngineSoundSource = NewSource ("Engine");
		buttonClickSound = Load ("ButtonClick");
		applauseSound = Load ("Applause");
		levelSuccessSound = Load ("LevelSuccess");
		levelFailSound = Load ("LevelFail");
		vehicleStartSound = Load ("VehicleStart");
		hornSound = Load ("Horn");
		wiperSound = Load ("Wiper");
		// Music follows isSound, not isMusic.
		music.mute = !UserPrefs.isSound;
		music.Play ();
	}

	private AudioSource NewSource (string sourceName)
	{
		GameObject source = new GameObject (sourceName);
		source.transform.SetParent (transform);
		return source.AddComponent<AudioSource> ();
	}

	private static AudioClip Load (string clipName)
	{
		return Resources.Load<AudioClip> ("Sounds/" + clipName);
	}

	public void Play (GameManager.SoundState sound)
	{
		// Any SoundState not listed here plays nothing.
		switch (sound) {
		case GameManager.SoundState.BUTTONCLICKSOUND:
			gamePlayEffectsSource.PlayOneShot (buttonClickSound);
			break;
		case GameManager.SoundState.APPLAUSESOUND:
			gamePlayEffectsSource.PlayOneShot (applauseSound);
			break;
		// Unlike the one-shots, success and fail become the effects source's clip and play through
		// Play, the playback StopLevelCompleteSound stops.
		case GameManager.SoundState.LEVELSUCCESSSOUND:
			gamePlayEffectsSource.clip = levelSuccessSound;
			gamePlayEffectsSource.Play ();
			break;
		case GameManager.SoundState.LEVELFAILSOUND:
			gamePlayEffectsSource.clip = levelFailSound;
			gamePlayEffectsSource.Play ();
			break;
		case GameManager.SoundState.VEHICLESTARTSOUND:
			vehicleEngineSoundSource.PlayOneShot (vehicleStartSound);
			break;
		}
	}

	public void Mute (bool mute)
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource> ()) {
			source.mute = mute;
		}
	}

	public void PlayVehicleSound ()
	{
		vehicleEngineSoundSource.volume = 1f;
		vehicleEngineSoundSource.Play ();
	}

	public void StopLevelCompleteSound ()
	{
		gamePlayEffectsSource.Stop ();
	}

	public void CarHorn ()
	{
		// Only horn and wiper check isSound before playing; Play plays whatever the setting.
		if (UserPrefs.isSound) {
			gamePlayEffectsSource.PlayOneShot (hornSound);
		}
	}

	public void Wiper ()
	{
		if (UserPrefs.isSound) {
			gamePlayEffectsSource.PlayOneShot (wiperSound);
		}
	}
}
