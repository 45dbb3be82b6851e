/*
 * Exposes static entry points for app review, platform services and social features, each
 * forwarding to a swappable implementation held in a static field. With no reviewer or platform
 * helper assigned, calls return false or an empty result instead of throwing, while Social starts
 * as ISocialDefault. Security fills buffers with cryptographic random bytes, and the Social
 * class's sharing methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using BradaVik;


namespace BradaVik
{
    public class Utility
    {
        /// <summary>
        /// Starts non-null, so Utility.Social is usable before any platform assigns its own
        /// implementation; assigning null removes that guarantee.
        /// </summary>
        private static ISocial _iSocial = new ISocialDefault();

        public static string GetDeviceId()
        {
            // A constant, so every device reports the same id.
            return "FakePCDeviceId";            
        }


        private static IAppReviewer _appReviewer = null;
        public static IAppReviewer AppReviewer
        {
            get
            {
                return _appReviewer;
            }

            set
            {
                _appReviewer = value;
            }
        }

        /// <summary>
        /// Reviews the app.
        /// </summary>
        /// <param name="appGuid">The app GUID.</param>
        /// <returns>Returns if the app is reviewed or not</returns>
        public static bool ReviewApp(string appGuid, bool skipIfReviewed)
        {
            bool reviewResult = false;
            // With no reviewer assigned, the review goes to ValviTix.ReviewManager and
            // skipIfReviewed is ignored.
            if (AppReviewer == null)
            {
                return ValviTix.ReviewManager.ReviewApp(null);
            }
            

            // Returns early only when the reviewer already reports a review and the caller asked
            // to skip; the reviewer's ReviewApp is not called then.
            if (AppReviewer.IsAppReviewed && skipIfReviewed)
            {
                return true;
            }

            // Any exception from the reviewer is swallowed and reported as false.
            try
            {
                reviewResult = AppReviewer.ReviewApp(appGuid, skipIfReviewed);
            }
            catch (Exception) { }

            return reviewResult;
        }

        /// <summary>
        /// Determines if this is app reviewed or not
        /// </summary>
        /// <returns>Returns if the app is reviewed or not</returns>
        public static bool IsAppReviewed
        {
            get
            {
                if (AppReviewer != null)
                    return AppReviewer.IsAppReviewed;
                else
                {
                    return false;
                }
            }
        }

        #region Platform common


        private static IPlatformHelper _platformHelper = null;
        public static IPlatformHelper PlatformHelper
        {
            get
            {
                return _platformHelper;
            }

            set
            {
                _platformHelper = value;
            }
        }

        /// <summary>
        /// This and the platform calls below return false when no PlatformHelper is set, so false
        /// can mean either a refusal or no support.
        /// </summary>
        public static bool SendMail(string subject, string recipients, string body)
        {
            bool result = false;

            if (PlatformHelper != null)
            {
                result = PlatformHelper.SendMail(subject, recipients, body);
            }

            return result;
        }

        public static bool LaunchWeb(string url)
        {
            bool result = false;

            if (PlatformHelper != null)
            {
                result = PlatformHelper.LaunchWeb(url);
            }

            return result;
        }

        public static bool Vibrate(float duration)
        {
            if (PlatformHelper != null)
            {
                return PlatformHelper.Vibrate(duration);
            }
            else
            {
                return false;
            }
        }

        public static bool WriteSettings(Dictionary<string, object> values)
        {
            if (PlatformHelper != null)
            {
                return PlatformHelper.WriteSettings(values);
            }
            else
            {
                return false;
            }
        }

        public static Dictionary<string, object> ReadSettings(List<string> keys)
        {
            if (PlatformHelper != null)
            {
                return PlatformHelper.ReadSettings(keys);
            }
            else
            {
                // An empty dictionary rather than null, so callers can look up keys without a null
                // check.
                return new Dictionary<string, object>();
            }
        }

        public static ISocial Social
        {
            get
            {
                return _iSocial;
            }

            set
            {
                _iSocial = value;
            }

        }

        #endregion // Platform common
    }

    #region Utility Class for Security

    public class Security
    {
        public static void GetRNGCryptoBytes(byte[] data)
        {
            if (data == null)
            {
                return;
            }

            // Fills the caller's array in place; an empty array is left as it is, and a null one
            // is ignored.
            new RNGCryptoServiceProvider().GetBytes(data);
        }

    }

    #endregion

    #region Social

    /// <summary>
    /// Distinct from the Utility.Social property; these sharing methods do nothing with their
    /// arguments.
    /// </summary>
    public class Social
    {
        public static void Tweet(string title, string url, string message)
        {
        }

        public static void ShareToFacebook(string title, string url, string message)
        {
        }

        public static void ShareImage(string saveToFileName, byte[] imageData)
        {
        }

        public static void ShareImage(string filePath)
        {
        }

    }

    #endregion // Social
}
