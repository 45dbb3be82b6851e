/*
 * Bundles an app id, a skip-if-reviewed flag and a completion callback that receives a bool.
 */
using System;
using System.Linq.Expressions;

namespace BradaVik
{
    public class AppReviewInfo
    {
        public string AppId { get; set; }
        public bool SkipIfAlreadyReviewed { get; set; }
        public Action<bool> CompletedCallback { get; set; }
    }
}
