// Stand-in for Unity Analytics (no analytics service here): starting the SDK sends nothing.
namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        public static void StartSDK(string appId) { }
    }
}
