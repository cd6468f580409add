using CarDerby2017;
using UnityEngine.Advertisements;

// Shows the ads; a rewarded video watched to the end revives the player.
public static class UnityAdsHelper
{
	public static bool isRewardedAd;

	public static void ShowAd (string zone)
	{
		Advertisement.Show (zone, new ShowOptions { resultCallback = HandleShowResult });
	}

	static void HandleShowResult (ShowResult result)
	{
		if (isRewardedAd && result == ShowResult.Finished) {
			isRewardedAd = false;
			ManagerOperations.instance.VideoAdWatchedRevivePlayer ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		}
	}
}
