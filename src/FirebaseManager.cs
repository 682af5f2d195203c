using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Sends the game's analytics events; LogEventWithUser adds the signed-in player's name.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
    public void Init()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public void LogEventWithUser(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName, "user", Manager.PlayGame.UserName);
    }
}
