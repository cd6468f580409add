/*
 * Runs the level-complete screen. Start plays applause, shows the normal or the final-level panel,
 * logs a completion event, hides the HUD, fills the cash labels and credits coins. The reward
 * table is indexed by the star count stored for the current level. Continue and Home first call
 * nextLevel to unlock and advance progress, then change game state. Retry reloads without
 * advancing, and OnDestroy brings the HUD back.
 */
using UnityEngine;
using System;

public class LevelCompleteMenuLocalize : MonoBehaviour
{
	public UILabel levelCompleteCash;
	public UILabel healthBonusCash;
	public UILabel totalCash;
	public UILabel penalties;
	public GameObject normalPanel;
	public GameObject lastLevelpanel;
	public GameObject Star1Filled;
	public GameObject Star2Filled;
	public GameObject Star3Filled;
	/// <summary>
	/// When true, OnDestroy turns UserPrefs.isSound back on and clears this flag.
	/// </summary>
	private bool isSoundChanged = false;

	void OnDestroy()
	{
		// Re-enables the HUD that Start disabled, whichever button tears this menu down.
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();
		if (isSoundChanged) {
			isSoundChanged = false;
			UserPrefs.isSound = true;
		}
	}

	void Start ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.APPLAUSESOUND);

		// Only the last level of an episode (currentLevel equal to LEVELS) gets the last-level
		// panel; the two panels are always opposite.
		if (UserPrefs.currentLevel == UserPrefs.LEVELS) {
			normalPanel.SetActive (false);
			lastLevelpanel.SetActive (true);
		} else {
			normalPanel.SetActive (true);
			lastLevelpanel.SetActive (false);
		}

		// The level's star count is sent as the event score.
		SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,"level complete","episode "+UserPrefs.currentEpisode,"level "+UserPrefs.currentLevel,UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1]);

		SingeltonBase<SubMenusManager>.Instance.DisableHud ();
		UserPrefs.Save ();
		// Stars are 1-based and the table is 0-based, so 3 stars reads LEVELCOMPLETEREWARD[2]; a
		// stored star count of 0 would index -1 and throw.
		levelCompleteCash.text = Constants.LEVELCOMPLETEREWARD [UserPrefs.starsAgainstLevel [UserPrefs.currentLevel - 1] - 1].ToString();

		// penalties calculations here
		int reward = UnityEngine.Random.Range (100,300);
		// Integer Random.Range excludes its maximum, so this value is 100 to 299; it goes into the
		// penalties label and is added to the total.
		penalties.text = reward.ToString ();

		// 100 to 199.
		int healthBonus = UnityEngine.Random.Range (100,200);
		healthBonusCash.text = healthBonus.ToString ();
		// Total is table reward plus both random amounts; with a table entry of 500, a health
		// bonus of 150 and 200 here, the label shows 850.
		totalCash.text = (Constants.LEVELCOMPLETEREWARD [UserPrefs.starsAgainstLevel [UserPrefs.currentLevel - 1] - 1] + healthBonus + reward).ToString ();

		// Stores the table reward plus UserPrefs.timeBonus, not the random amounts, so this can
		// differ from the total label.
		UserPrefs.LEVELCOMPLETE_TotalCoins = Constants.LEVELCOMPLETEREWARD [UserPrefs.starsAgainstLevel [UserPrefs.currentLevel - 1] - 1] + UserPrefs.timeBonus;
		// The coins credited equal the totalCash label; the following Save persists them.
		SingeltonBase<GameManager>.Instance.AddCoins(Constants.LEVELCOMPLETEREWARD [UserPrefs.starsAgainstLevel [UserPrefs.currentLevel - 1] - 1]+healthBonus+reward);
		UserPrefs.Save ();
	}

	/// <summary>
	/// Advances progress before saving, so the next level is what LoadScene starts; the coroutine
	/// runs on this component.
	/// </summary>
	public void bttnContinueClicked ()
	{
		nextLevel ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		SingeltonBase<SoundManager>.Instance.StopLevelCompleteSound ();

		UserPrefs.Save ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);

		StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
	}

	/// <summary>
	/// Advances progress like Continue, then destroys the HUD and leaves gameplay before entering
	/// the main menu.
	/// </summary>
	public void bttnHomeClicked ()
	{
		nextLevel ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		SingeltonBase<SubMenusManager>.Instance.DestroyHud ();
		Resources.UnloadUnusedAssets ();

		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
	}

	/// <summary>
	/// unlockLevelsArrays[episode-1] holds the highest unlocked level. Beating that level raises it
	/// by one, or at the last level unlocks the next episode and flags the unlock popup; replaying
	/// an earlier level changes no unlocks. Example: episode 1, LEVELS 10, unlocked 10, level 10
	/// beaten: episode 2 unlocks, and play moves to episode 2 level 1.
	/// </summary>
	public void nextLevel ()
	{


		if (UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1]) 
		{
			if (UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] + 1 <= UserPrefs.LEVELS) {
				UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] = UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] + 1;
			} else {

				if (UserPrefs.currentEpisode < UserPrefs.EPISODES) {
					// episodeUnlockArray is 0-based, so index currentEpisode is the next episode.
					UserPrefs.episodeUnlockArray [UserPrefs.currentEpisode] = true;
					UserPrefs.isNewEpisodeUnlocked = true;
					UserPrefs.unlockedEpisodeNumber = UserPrefs.currentEpisode + 1;
				}
			}


		}

		if (UserPrefs.currentLevel != UserPrefs.LEVELS) {
			UserPrefs.currentLevel = UserPrefs.currentLevel + 1;
		} else {
			// After a last level, episode 1 moves to 2 and any other episode moves to 3.
			if (UserPrefs.currentEpisode == 1) {
				UserPrefs.currentEpisode = 2;
				UserPrefs.currentLevel = 1;
			} else {
				UserPrefs.currentEpisode = 3;
				UserPrefs.currentLevel = 1;
			}
		}
	}

	public void bttnTweetPressed ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TWEETDAILOG);
	}

	void playAnimationOnLabels ()
	{
		// MoveFrom slides each label in from 10 units to the right; ignoretimescale lets it play
		// while time is paused.
		iTween.MoveFrom (levelCompleteCash.gameObject, iTween.Hash (
			"x", levelCompleteCash.gameObject.transform.position.x + 10,
			"time", 0.5,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveFrom (healthBonusCash.gameObject, iTween.Hash (
			"x", healthBonusCash.gameObject.transform.position.x + 10,
			"time", 0.7,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeInOutCubic));
	}

	void setEpisodeMessage ()
	{
		string episodeMessage = string.Empty;
	}

	/// <summary>
	/// Replays the same level, since nextLevel is not called, and restores timeScale to 1 before
	/// loading.
	/// </summary>
	public void bttnRetry(){
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);

		UserPrefs.Save ();
		Time.timeScale = 1;
		Resources.UnloadUnusedAssets ();

		SingeltonBase<SubMenusManager>.Instance.DestroyHud ();
		Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
	}
}
