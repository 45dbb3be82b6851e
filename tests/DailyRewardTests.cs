using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DailyRewardTests : GameTest
{
    [Fact]
    public void RewardBecomesDueOnlyAfterItsInterval()
    {
        List<DailyRewardInfo> offered = null;
        Action<List<DailyRewardInfo>> listener = rewards => offered = rewards;
        DailyRewardManager.RewardsAvailable += listener;
        try
        {
            var manager = DailyRewardManager.SharedInstance;
            Player.RunSeconds(2);
            Assert.Null(offered);

            var reward = manager.settings.Rewards[0];
            reward.SetLastRewardTime(DateTime.UtcNow.AddDays(-reward.Interval - 0.01));
            Player.RunSeconds(1.1f);
            Assert.Same(reward, Assert.Single(offered));
        }
        finally
        {
            DailyRewardManager.RewardsAvailable -= listener;
        }
    }
}
