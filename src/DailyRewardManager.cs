/*
 * Each DailyRewardInfo stores one reward's settings and keeps its last reward time in PlayerPrefs
 * as a UTC tick string keyed by its Name. A reward is due once at least Interval days have passed
 * since that time. DailyRewardManager checks every reward from the shared settings once a second
 * and queues due ones in UnclaimRewards. While the queue is not empty, it raises RewardsAvailable
 * with a copy of it. A reward leaves the queue only through MarkRewardAsClaimed, and the caller
 * must reset its time as well, or the next check queues it again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewardInfo {

    public DailyRewardInfo () {
        Name = string.Empty;
        DisplayString = string.Empty;
        Currency = string.Empty;
        Amount = 0;
        // Interval is in days, so fractions work: 0.5 makes the reward due every 12 hours.
        Interval = 1.0f; // daily
        BackToBackMultiplier = null; // no gap for multiplier
        GracePeriodForMultiplier = 0;
    }

    public string Name { get; set; }

    public string DisplayString { get; set; }

    public string Currency { get; set; }

    public int Amount { get; set; }

    public float Interval { get; set; }

    public List<float> BackToBackMultiplier { get; set; }

    public float GracePeriodForMultiplier { get; set; }

    public float GetTimeUntilNextReward () {
        DateTime now = DateTime.UtcNow;
        // Days since the stored time, as a float. Example: Interval 1 and last reward 0.25 days
        // ago gives 0.75 days left; 1.5 days ago gives 0.
        float diff = (float)(now - GetLastRewardTime()).TotalDays;
        if (diff > Interval) {
            return 0;
        }
        return Interval - diff;
    }

    /// <summary>
    /// The key is built only from Name, so two rewards with the same Name share one stored time.
    /// </summary>
    private string LastRewardTimeKey {
        get { return "DailyReward-" + Name + "-LastReward"; }
    }

    public DateTime GetLastRewardTime () {
        string lastRewardString = PlayerPrefs.GetString(LastRewardTimeKey, string.Empty);
        // With no stored value, the current time is saved and returned, so a new reward first
        // becomes due one full Interval after its first check, not at once.
        if (!string.IsNullOrEmpty(lastRewardString)) {
            return new DateTime(long.Parse(lastRewardString), DateTimeKind.Utc);
        }
        ResetLastRewardTime();
        return DateTime.UtcNow;
    }

    public void SetLastRewardTime (DateTime utcTime) {
        PlayerPrefs.SetString(LastRewardTimeKey, utcTime.Ticks.ToString());
        PlayerPrefs.Save();

        Debug.LogWarning("Need to write platform specified daily reward settings for this platform.");
    }

    public void ResetLastRewardTime () {
        SetLastRewardTime(DateTime.UtcNow);
    }

    public bool ShouldReward () {
        float daysRemaining = GetTimeUntilNextReward();
        return daysRemaining <=0;
    }
}

[ExecuteInEditMode]
public class DailyRewardManager : ZALRADEXSingleton<DailyRewardManager> {

    public DailyRewardSettings settings;
    /// <summary>
    /// Holds due rewards until MarkRewardAsClaimed removes them; Contains and Remove compare
    /// references, which works because settings.Rewards returns the same cached instances on each
    /// call.
    /// </summary>
    public List<DailyRewardInfo> UnclaimRewards = new List<DailyRewardInfo>();

	void Start () {
        settings = DailyRewardSettings.SharedInstance;

        // repeat check every one second
        InvokeRepeating("CheckForReward", 1, 1);
	}

    public static event Action<List<DailyRewardInfo>> RewardsAvailable;

    /// <summary>
    /// Moves each reward's stored time a year back, so any reward with an Interval under 365 days
    /// is due on the next check.
    /// </summary>
    public void Reset () {
        for (int i = 0; i < settings.Rewards.Count; i++) {
            DailyRewardInfo reward = settings.Rewards[i];
            reward.SetLastRewardTime(DateTime.Now.Subtract(TimeSpan.FromDays(365)));
        }
    }

    public void CheckForReward () {
        if (settings == null) {
            return;
        }

        for (int i = 0; i < settings.Rewards.Count; i++) {
            DailyRewardInfo reward = settings.Rewards[i];
            // Skipping queued rewards keeps each one in the list only once, even though the check
            // runs every second.
            if (UnclaimRewards.Contains(reward)) {
                continue;
            }
            if (reward.ShouldReward()) {
                UnclaimRewards.Add(reward);
            }
        }

        // The event fires on every one-second check while anything is queued, not only when a new
        // reward is added.
        if (UnclaimRewards.Count > 0) {
            try {
                if (RewardsAvailable != null) {
                    // Handlers get a copy, so their changes to it don't affect UnclaimRewards.
                    List<DailyRewardInfo> rewards = new List<DailyRewardInfo>();
                    rewards.AddRange(UnclaimRewards);
                    RewardsAvailable(rewards);
                }
            }
            catch (Exception e) {
                // A failing handler is logged so that polling continues on the next tick.
                Debug.LogException(e);
            }
        }        
    }

    public void MarkRewardAsClaimed (DailyRewardInfo reward) {
        UnclaimRewards.Remove(reward);     
    }
}
