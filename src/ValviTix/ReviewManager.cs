/*
 * Keeps event counts and this version's review state in PlayerPrefs, and drives the rate-the-app
 * prompts. AskForReview asks once per version, sending a yes to ReviewApp and a no to
 * AskForFeedback. ReviewAppAndReward credits a currency reward while the version's review count is
 * below a cap. ReviewApp opens the store page and then records the review.
 */
using System;
using UnityEngine;

namespace ValviTix
{
	public class ReviewManager
	{
		public static String BundleNumberKey = "BundleNumber";
		public static String LastReviewdBundleKey = "LastReviewedBundle";
		public static String LastReviewDateKey = "LastReviewdDate";
		public static String LaunchCountKey = "LaunchCount";
		public static string SettingsPrefix = "ReviewManager_";
		public enum CommonEvents
		{
			Launch = 0,
			SessionStart = 1,
			SessionEnd = 2,
			LevelStart = 3,
			LevelEnd = 4,
			CurrentBundleReview = 5,
			CurrentBundleReviewDeclined = 6,
			UniqueReview = 7, // any review
		};

		/// <summary>
		/// The key is the prefix plus the enum name, e.g. ReviewManager_LevelStart.
		/// </summary>
		private static string SettingKey(CommonEvents e)
		{
			return SettingsPrefix + e; 
		}

		/// <summary>
		/// Returns 0 for an event never counted.
		/// </summary>
		public static int GetEventOccuranceCount(CommonEvents eventId)
		{
			string key = SettingKey(eventId);
			if(PlayerPrefs.HasKey(key)) {
				return PlayerPrefs.GetInt(key);
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Reads the count and writes count+1; pass false to batch several writes under one later
		/// Save.
		/// </summary>
		public static void IncrementEventOccuranceCount(CommonEvents eventId, bool saveImmediately = true)
		{
			
			PlayerPrefs.SetInt(SettingKey(eventId), GetEventOccuranceCount(eventId)+1);
			if(saveImmediately) {
				PlayerPrefs.Save();
			}
		}

		public static void ResetEventOccuranceCount(CommonEvents eventId, bool saveImmediately = true)
		{
			PlayerPrefs.SetInt(SettingKey(eventId), 0);
			if(saveImmediately) {
				PlayerPrefs.Save();
			}
		}

		public static int CurrentBundleNumber { 
			get
			{
				return 1;
			}
		}

		public static bool IsCurrentVersionReviewed {
			get
			{
				int lastReviewdBundle = 0;

				if(PlayerPrefs.HasKey(LastReviewdBundleKey)) {
					lastReviewdBundle = PlayerPrefs.GetInt(LastReviewdBundleKey);
				}


				// With CurrentBundleNumber 1, any stored value of 1 or more counts as reviewed;
				// with no stored key the value stays 0, so the version is not reviewed.
				return lastReviewdBundle>=CurrentBundleNumber;
			}
		}

		/// <summary>
		/// Marks this version as reviewed and zeroes its review and declined counters, so
		/// per-version counts start fresh; passing false leaves saving to the caller.
		/// </summary>
		private static void SetLastReviewVersion(bool saveImmediately = true)
		{
			PlayerPrefs.SetInt(LastReviewdBundleKey, CurrentBundleNumber);
			ResetEventOccuranceCount(CommonEvents.CurrentBundleReview, false);
			ResetEventOccuranceCount(CommonEvents.CurrentBundleReviewDeclined, false);


			if(saveImmediately) {
				PlayerPrefs.Save();	
			}

		}

		public static bool ReviewApp(Action callback = null) 
		{
			// On the first review of a version the counters are reset and then incremented,
			// leaving CurrentBundleReview at 1. Only the UniqueReview increment saves, which also
			// writes the unsaved changes made just before it.
			Action launchReviewCore = ()=>{

				if(!ReviewManager.IsCurrentVersionReviewed) {
					ReviewManager.SetLastReviewVersion(false);
				}

				ReviewManager.IncrementEventOccuranceCount(CommonEvents.CurrentBundleReview, false);
				ReviewManager.IncrementEventOccuranceCount(CommonEvents.UniqueReview, true);

				if(callback!=null) {
					callback();
				}
					
			};


			string url = "market://details?id="+ValviTixApplicationSettings.SharedInstance.GooglePlayAppId;

			Application.OpenURL(url);

			// Bookkeeping runs right after the store is opened, not on any result from it, and the
			// method returns true in every case.
			launchReviewCore();


			return true;
		}

		public static bool ReviewAppAndReward(string reviewRewardCurrency, int reviewRewardAmount, int maxReviews)
		{
			int reviewCount = GetEventOccuranceCount(CommonEvents.CurrentBundleReview);

			Debug.Log("ReviewManager - reviews count:"+reviewCount+" max:"+maxReviews);
			// The reward is paid while fewer than maxReviews reviews of this version are counted.
			// With maxReviews 1, the first call pays and later ones only open the store.
			if(reviewCount >= maxReviews) {
				
				// At the cap the store still opens once the dialog is closed, but no currency is
				// credited.
				MessageBoxManager.ShowMessageBox("Thank you", 
					"Looks like you've already reviewed this version.",
					"We always appreciate any review or rating update,",
					"however, we can only reward once per version.",
					ZALRADEXMessageBoxButtons.Ok,
					(bttn, res) =>
					{
						// just open the store
						ReviewApp(null);
					}
				);

				return true;
			} 

			bool sentForReview = ReviewApp(null);

			if(sentForReview) {
				// A failure while crediting or showing the thanks is logged, and the review is
				// still reported as sent.
				try {
					IAPManager.SharedInstance.CreditBalance(reviewRewardCurrency, reviewRewardAmount);

					MessageBoxManager.ShowMessageBox("Review completed",
						"Thank you for reviewed this game.",
						"Enjoy your reward!",
						string.Format("({0} {1})", reviewRewardAmount, reviewRewardCurrency),
						ZALRADEXMessageBoxButtons.Close, null
					);
				} catch (Exception ex) {
					Debug.LogException(ex);
				}
			}


			return sentForReview;
		}

		public static bool IsReviewDeclinedOnce
		{ 
			get
			{
				// Goes back to 0 when SetLastReviewVersion runs.
				return GetEventOccuranceCount(CommonEvents.CurrentBundleReviewDeclined) > 0;
			}
		}

		public static void AskForReview(Action callback = null)
		{
			int reviewBundleCount = GetEventOccuranceCount(CommonEvents.CurrentBundleReview);

			// Any review of this version skips the prompt but still runs the callback, so callers
			// continue the same way.
			if(reviewBundleCount > 0) {
				// don't prompt again
				if(callback!=null)
					callback();
				return;
			} 

			MessageBoxManager.ShowMessageBox(string.Format("Enjoy {0}?", ValviTixApplicationSettings.SharedInstance.Name), 
				"We would love you to help rate our game.",
				"Showing us some love on the Store helps us continue to work on the game and make it better.",
				string.Empty,
				new System.Collections.Generic.List<string>() { "rate now", "no thanks" },

				(UnityEngine.UI.Button bttn, ZALRADEXMessageBoxResult res) =>
				{

					// CustomButton1 is the first label, "rate now"; any other result counts as a
					// decline.
					if(res == ZALRADEXMessageBoxResult.CustomButton1) {
						// rate now
						ReviewApp(callback);
					} else {
						// request for feedback
						IncrementEventOccuranceCount(CommonEvents.CurrentBundleReviewDeclined, true);

						AskForFeedback(callback);	
					}
				}
			);
		}

		public static void AskForFeedback(Action callback)
		{
			MessageBoxManager.ShowMessageBox("Can we make it better?", 
				"Sorry to hear you don't want to rate the app.",
				"Please tell us about your experience, or suggest how we can make it better.",
				string.Empty,
				new System.Collections.Generic.List<string>() { "give feedback", "no thanks" },

				(UnityEngine.UI.Button bttn, ZALRADEXMessageBoxResult res) =>
				{

					if(res == ZALRADEXMessageBoxResult.CustomButton1) {

						// feedback
						Utility.SendMail(string.Format("Feedback for {0}", ValviTixApplicationSettings.SharedInstance.Name), 
							"support@gamestudio.example", 
							"[Enter your feedback]"
						);
						
					}

					// Runs after either choice, so the caller resumes whether or not mail was
					// started.
					if(callback!=null)
						callback();
				}
			);

		}
	}
}
