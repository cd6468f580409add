// Stand-in for the GameAnalytics SDK (an analytics service): a plain stand-in that prints each event
// as a line instead of sending it.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Console.WriteLine("[analytics] progression " + status + ": " + progression01 + ", " + progression02 + ", " + progression03 + ", " + score);
        }

        public static void NewDesignEvent(string eventName) { Console.WriteLine("[analytics] design " + eventName); }

        public static void NewErrorEvent(GAErrorSeverity severity, string message) { Console.WriteLine("[analytics] error " + severity + ": " + message); }
    }
}
