using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    void Start()
    {
    }

    public static void SendEvent(string eventString)
    {
        Analytics.CustomEvent(eventString);
    }

    static void GA_SendEvent(string eventString)
    {
        if (!InternetChecker.internetAvailable)
        {
            return;
        }
    }
}
