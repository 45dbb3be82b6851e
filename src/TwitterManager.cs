using UnityEngine;

#if UNITY_WP8
using Windows.Storage;
#endif

public class TwitterManager : MonoBehaviour
{

    #region Members

    private static bool IsAuthenticated;

    public static bool IsUserInfoLoaded;

    private static string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
    private static string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

    #endregion

}
