/*
 * Drives one level button, whose GameObject name must parse as its level number. A level counts as
 * unlocked when the current episode's entry in UserPrefs.unlockLevelsArrays is at least that
 * number. RefreshStatus sets the unlocked or lock sprites from this, and a click selects the
 * level, offers to unlock it, or reports it locked.
 */
using UnityEngine;
using CarDestructionLeague;


public class LevelSelectionMenuListnerNew : MonoBehaviour
{
	
	public GameObject levelNumber;
	
	/// <summary>
	/// Shared by all level buttons: each button's Start resets it to -1, and OnClick sets it to the
	/// clicked number even when that level is locked.
	/// </summary>
	public static int CurrentLevelClicked;
	
	public GameObject[] Stars=new GameObject[3];
	
	// Use this for initialization
	void Start ()
	{
		
		CurrentLevelClicked = -1;
			
		RefreshStatus ();
		
		// Highlights the button matching UserPrefs.currentLevel with the "selected" sprite,
		// replacing the sprites that RefreshStatus just set.
		if (UserPrefs.currentLevel == int.Parse (gameObject.name)) {
			GetComponent<UIButton> ().normalSprite = "selected";
			GetComponent<UIButton> ().pressedSprite = "selected";
			
		}
	
	}
	
	public void RefreshStatus(){
		
		// currentEpisode counts from 1, hence the -1 index.
		if (UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1] >= int.Parse (this.gameObject.name)) {
			
			GetComponent<UIButton> ().normalSprite = "played-up";
			GetComponent<UIButton> ().pressedSprite = "pressed-p";
			GetComponent<UISprite>().color = Color.white;
			levelNumber.SetActive(true);
			
		} else {
			
			levelNumber.SetActive(false);
			
			GetComponent<UIButton> ().normalSprite = "lock-overlay";
			GetComponent<UIButton> ().pressedSprite = "lock-overlay";
			GetComponent<UISprite>().color = Color.white;
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}

	void OnClick ()
	{
		if (gameObject.CompareTag ("btnLevel")) {

			CurrentLevelClicked = int.Parse (this.gameObject.name);
			
			if (UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1] >= int.Parse (this.gameObject.name)) {
				
				UserPrefs.currentLevel = int.Parse (this.gameObject.name);
				
				GAManager.Instance.LogDesignEvent ("LevelSelectionMenu:Level" + UserPrefs.currentLevel + ":Selected");
				
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
				MenuManager.Instance.SwitchNextMenu ();

			} else if (CurrentLevelClicked - 1 == UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]) {
				
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOCKEDLEVELUNLOCK);
				
			} else {
				
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELNOTUNLOCKED);
				
			}
			
			
		}
	}

}           
