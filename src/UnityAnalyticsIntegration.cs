/*
 * Starts Unity Analytics with the app ID from the shared application settings. If that ID is
 * empty, it logs an error and starts with the fixed ID instead.
 */
using UnityEngine;
using ValviTix.Services;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        string appId = ValviTixApplicationSettings.SharedInstance.UnityAnalyticsAppId;
        if (string.IsNullOrEmpty(appId))
        {
            appId = "YOUR_UNITY_ANALYTICS_APP_ID";
            Debug.LogError("Unity analytics app ID is empty. Falling back to " + appId);
        }

        UnityAnalytics.StartSDK(appId);
    }
}
