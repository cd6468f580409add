using UnityEngine;

// The episodes' carousel: a lock over each episode not yet open.
public class CarouselEventListenerNew : MonoBehaviour
{
	public GameObject[] lockOverlays;

	public void UnlockEpisdoe (int episode)
	{
		UserPrefs.episodeUnlockArray [episode - 1] = true;
		UserPrefs.Save ();
	}

	public void updateOverlay ()
	{
		for (int i = 0; i < lockOverlays.Length; i++) {
			lockOverlays [i].SetActive (!UserPrefs.episodeUnlockArray [i]);
		}
	}
}
