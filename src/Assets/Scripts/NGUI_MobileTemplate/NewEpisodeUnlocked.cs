/*
 * Popup announcing an unlocked episode. Start sets the label from UserPrefs.unlockedEpisodeNumber,
 * which LevelCompleteMenuLocalize.nextLevel sets, and OK tells the carousel to unlock an episode
 * and refresh its overlay.
 */
using UnityEngine;

public class NewEpisodeUnlocked : MonoBehaviour
{

	public UILabel lblEpisodeName;

	// Use this for initialization
	void Start ()
	{
		// Numbers other than 2 or 3 leave the label's existing text.
		if (UserPrefs.unlockedEpisodeNumber == 2) {
			lblEpisodeName.text = "TRUCK CRUSH";
		} else if(UserPrefs.unlockedEpisodeNumber == 3) {
			lblEpisodeName.text = "TOP GEAR XL";
		}

	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void LevelUnlockedOk ()
	{
		// Font episode 0 does nothing, 1 unlocks episode 3 and 2 unlocks episode 2.
		if (UserPrefs.currentFontEpisode == 0) {
		
		} else if (UserPrefs.currentFontEpisode == 1) {
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (3);
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
		}else if (UserPrefs.currentFontEpisode == 2) {
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (2);
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
		}
	}
}
