/*
 * Each method passes its arguments straight to the matching GameAnalytics call, and errors are
 * always logged at Error severity; callers reach it through SingeltonBase's Instance.
 */
using GameAnalyticsSDK;

// Hands the game's analytics events to GameAnalytics.
public class GAManager : SingeltonBase<GAManager>
{
	public void LogProgressionEvent (GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
	{
		GameAnalytics.NewProgressionEvent (status, progression01, progression02, progression03, score);
	}

	public void LogDesignEvent (string eventName)
	{
		GameAnalytics.NewDesignEvent (eventName);
	}

	public void LogErrorEvent (string message)
	{
		GameAnalytics.NewErrorEvent (GAErrorSeverity.Error, message);
	}
}
