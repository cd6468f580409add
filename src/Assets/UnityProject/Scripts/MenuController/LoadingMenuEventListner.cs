/*
 * Loading screen that mutes sound, loads the current episode's scene asynchronously and then
 * switches to GAMEPLAY. DontDestroyOnLoad keeps it alive through the scene change, and it destroys
 * itself once the scene is ready. OnDestroy then clears isloading and turns music back on if Awake
 * had turned it off.
 */
using UnityEngine;
using System.Collections;
using CarDestructionLeague;

public class LoadingMenuEventListner : MonoBehaviour {
	
	public GameObject spinner;

	public GameObject tapToStart;
	
	public GameObject addMessage;
	
	AsyncOperation async;
	
	// Use this for initialization
	void Awake ()
	{
		UserPrefs.isloading = true;
		
		// isAudioDisabled records that music was on, so that OnDestroy can switch it back on.
		if (UserPrefs.isMusic) {
			UserPrefs.isMusic = false;
			UserPrefs.isAudioDisabled = true;
		}
	}
	
	void Start ()
	{
		UserPrefs.isloading = true;
		
		GameManager.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
		DontDestroyOnLoad (this.gameObject);
		
		StartCoroutine ("LoadingScene");
		
		if (UserPrefs.isIgnoreAds) {
			
			this.addMessage.SetActive (false);
		}
		
		
	}
	
	void OnDestroy ()
	{
		UserPrefs.isloading = false;
		
		if (UserPrefs.isAudioDisabled) {
			UserPrefs.isAudioDisabled = false;
			UserPrefs.isMusic = true;
		}
	}
	
	IEnumerator LoadingScene ()
	{
		// Only episodes 1 to 3 map to a scene; any other value leaves async null, so the yield
		// waits one frame and no new scene is loaded.
		switch (UserPrefs.currentEpisode) {
		
		  case 1:
				async = Application.LoadLevelAsync ("Lava Env");				
				break;
			
		  case 2:
				async = Application.LoadLevelAsync ("Whirlpool Scene");				
				break;
			
		  case 3:
				async = Application.LoadLevelAsync ("RoofTop Env");			
				break;
		}
		
		yield return async;
		
		
		StartCoroutine ("OnSceneLoaded");
	}
	
	IEnumerator OnSceneLoaded ()
	{
		yield return new WaitForSeconds (0.0f);
		
		if (UserPrefs.isSound) {
			GameManager.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
		}
		
		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		Destroy (this.gameObject);

	}
	
	public void OnTouchToStartPress()
	{
		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		Destroy (this.gameObject);

	}
	
}
