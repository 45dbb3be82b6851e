/*
 * Forwards mail sending to BradaVik.Utility and hides ads through the ad manager.
 */
using System.Linq;
using BradaVik.Ad;

namespace ValviTix
{
    /// <summary>
    /// The game's helpers over BradaVik.Utility and the ad manager.
    /// </summary>
    public static class Utility
    {
        public static bool SendMail(string subject, string recipients, string body)
        {
            return BradaVik.Utility.SendMail(subject, recipients, body);
        }

        /// <summary>
        /// Hides every ad listed in AdManager.AdList, not only a top banner.
        /// </summary>
        public static void HideTopAdBanner()
        {
            // ToList copies the keys, so the loop does not walk AdList itself while ads change.
            foreach (var adReferenceId in AdManager.AdList.Keys.ToList())
            {
                AdManager.SetAdVisible(adReferenceId, false);
            }
        }
    }
}
