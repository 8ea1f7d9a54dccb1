// Stand-in for GoogleAnalyticsV3 (Google Analytics plug-in): events are written to the log, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV3
{
    static readonly GoogleAnalyticsV3 current = new GoogleAnalyticsV3();

    public static GoogleAnalyticsV3 instance { get { return current; } }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log(string.Format("GoogleAnalytics event: {0} / {1} / {2} / {3}", eventCategory, eventAction, eventLabel, value));
    }
}
