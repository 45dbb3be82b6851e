namespace BradaVik.Ad
{
    using System;
    using System.Collections.Generic;
    using BradaVik;

    public class AdManager
    {
        #region Fields

        private static bool IsAdProxyEnabled = false;

        #region Pubcenter

        public static string PubcenterApplicationId;
        public static string PubcenterVideoAdUnitId;
        public static string PubcenterVideoAdContentId;

        public const string PubcenterAppIdKey = "appid";
        public const string PubcenterVideoAdUnitIdKey = "videoadunitid";
        public const string PubcenterVideoAdContentIdKey = "videoadcontentid";
        
        public const string PubcenterBannerAdUnitIdKey = "adunitid";
        public const string PubcenterInterstitialAdUnitIdKey = "interstitialadunitid";

        #endregion // Pubcenter

        #endregion // Fields

        #region Properties

        #region AD Library registered

        /// <summary>
        /// Gets or sets the ad list.
        /// </summary>
        /// <value>The ad list.</value>
        public static Dictionary<string, AdInfo> AdList = new Dictionary<string, AdInfo>();

        #endregion // AD Library registered

        #region Pubcenter

        public static List<string> PubcenterInterstitialAdUnitIds = new List<string>();
        public static List<string> PubcenterBannerAdUnitIds = new List<string>();

        public static bool PubcenterInfoInitialized { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether ad is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public static bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pub center video ad is initialized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if pub center video ad initialized; otherwise, <c>false</c>.
        /// </value>
        public static bool PubCenterVideoAdInitialized = false;

        /// <summary>
        /// Gets or sets a value indicating whether [test pub cetner video ad].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [test pub cetner video ad]; otherwise, <c>false</c>.
        /// </value>
        public static bool TestPubCenterVideoAd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether should show Advertising.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if "should show Advertising"; otherwise, <c>false</c>.
        /// </value>
        public static bool ShouldShowVideoAd { get; private set; }

        /// <summary>
        /// Gets the video advertising state.
        /// </summary>
        /// <value>The video advertising state.</value>
        public static AdvertisingState VideoAdvertisingState { get; private set; }

        /// <summary>
        /// Occurs when an advertising media is play.
        /// </summary>
        public static event Action PubcenterVideoAdPlaying;

        /// <summary>
        /// Occurs when an advertising media is completed.
        /// </summary>
        public static event Action PubcenterVideoAdCompleted;

        #endregion // Pubcenter

        #endregion // Properties



        #region Helpers
        /// <summary>
        /// Shows the ad.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <returns>Return the reference id of the created ad area</returns>
        public static String ShowAd(Dictionary<string, string> param)
        {
            // Stays empty when all ten insert attempts fail, so callers must treat an empty result
            // as "no ad area created".
            string referenceId = string.Empty;

            string appId = param[AdManager.PubcenterAppIdKey];
            string unitId = param[AdManager.PubcenterBannerAdUnitIdKey];
            // A fresh GUID per call, so two calls never share a reference id.
            string adReferenceId = Guid.NewGuid().ToString();

            // The ad starts with an empty content id, 1 and int.MaxValue; the banner unit id comes
            // from the "adunitid" key, which must be present or the lookup throws.
            AdInfo adInfo = new AdInfo(appId, unitId, string.Empty, 1, int.MaxValue);
            if (param.ContainsKey("adtype"))
            {
                string strAdType = param["adtype"];

                AdType adType;
                try
                {
                    // Parsing ignores case, so "landscape" and "Landscape" give the same type.
                    adType = (AdType)Enum.Parse(typeof(AdType), strAdType, true);
                }
                catch (Exception)
                {
                    // An unknown or malformed "adtype" value falls back to Landscape rather than
                    // failing the call.
                    adType = AdType.Landscape;
                }

                adInfo.AdType = adType;
            }

            
            // Up to ten insert attempts with a 100 ms pause after each failure, so the worst case
            // blocks the calling thread for about one second.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // Add throws on a duplicate key; the id does not change between attempts, so a
                    // retry only succeeds if the entry was removed meanwhile.
                    AdList.Add(adReferenceId, adInfo);
                    referenceId = adReferenceId;

                    break;
                }
                catch (Exception) { }

                System.Threading.Thread.Sleep(100);
            }

            return referenceId;
        }

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <param name="requiredKey">The required key.</param>
        private static void ValidateInput(Dictionary<string, string> param, string requiredKey)
        {
            // Throws a plain Exception naming the missing key instead of letting the lookup throw
            // later.
            if (!param.ContainsKey(requiredKey))
            {
                throw new Exception(string.Format("Missing parameter '{0}'", requiredKey));
            }
        }

        /// <summary>
        /// Initializes the video ad.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <returns>Returns whether the video ad information was initialized by this call</returns>
        public static bool InitializeVideoAd(Dictionary<string, string> param)
        {
            // Only the first successful call stores ids; later calls return false and keep the
            // earlier values.
            if (PubCenterVideoAdInitialized)
                return false;

            // All three keys are checked before any field is written, so a missing key leaves the
            // stored state untouched.
            ValidateInput(param, PubcenterAppIdKey);
            ValidateInput(param, PubcenterVideoAdUnitIdKey);
            ValidateInput(param, PubcenterVideoAdContentIdKey);

            PubcenterApplicationId = param[PubcenterAppIdKey];
            PubcenterVideoAdUnitId = param[PubcenterVideoAdUnitIdKey];
            PubcenterVideoAdContentId = param[PubcenterVideoAdContentIdKey];

            PubCenterVideoAdInitialized = true;
            PubcenterInfoInitialized = true;

            return true;
        }

        /// <summary>
        /// Shows the video ad.
        /// </summary>
        public static void ShowVideoAd()
        {
            // The flag is set before the throw, so it reads true even though no video is ever
            // shown.
            ShouldShowVideoAd = true;

            throw new NotImplementedException("This version of BradaVik doesn't support Video AD Controls.");
        }

        /// <summary>
        /// Determines whether [is ad visible] [the specified ad reference id].
        /// </summary>
        /// <param name="adReferenceId">The ad reference id.</param>
        /// <returns>
        /// 	<c>true</c> if [is ad visible] [the specified ad reference id]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAdVisible(string adReferenceId)
        {
            // A null or empty id asks whether any ad is registered at all, not whether one is
            // visible.
            if (string.IsNullOrEmpty(adReferenceId))
                return AdList.Count > 0;
            else
            {
                if (AdList.ContainsKey(adReferenceId))
                {
                    return AdList[adReferenceId].IsVisible;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the ad visible.
        /// </summary>
        /// <param name="adReferenceId">The ad reference id.</param>
        /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
        public static void SetAdVisible(string adReferenceId, bool isVisible)
        {
            // Unknown ids are ignored without error.
            if (AdList.ContainsKey(adReferenceId))
            {
                AdList[adReferenceId].IsVisible = isVisible;
            }
        }

        #endregion // Helpers
    }
}
