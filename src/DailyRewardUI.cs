/*
 * Each second, the first reward in the manager's UnclaimRewards queue is shown in a message box.
 * The processingReward flag allows only one box at a time. Claiming credits the reward's currency.
 * Either button removes the reward from the queue, and every result resets its last reward time.
 * Setting Test in the inspector moves all reward times back and runs one extra check.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;

public class DailyRewardUI : MonoBehaviour {

    public bool Test;
    bool processingReward;
    public float delayBeforeFirstCheck = 1.0f;

	void Start () {
        IAPManager.LoadIntoScene();
        InvokeRepeating("CheckForReward", delayBeforeFirstCheck, 1f);
	}
	
	void Update () {
        if (Test) {
            Test = false;

            DailyRewardManager.SharedInstance.Reset();
            Invoke("CheckForReward", delayBeforeFirstCheck);
        }
	}

    void CheckForReward () {
        if (DailyRewardManager.SharedInstance.UnclaimRewards.Count <= 0
            || processingReward) {
            return;
        }

        var rewards = DailyRewardManager.SharedInstance.UnclaimRewards;

        processingReward = true;
        // The oldest queued reward; any others wait until this box is closed.
        DailyRewardInfo reward = rewards[0];
        MessageBoxManager.ShowMessageBox(
            "Congratulations!",
            string.Format("You've earned {0} {1}!", reward.Amount, reward.Name),
            string.Empty,
            string.Empty,
            new List<string>() { "claim now" },
            new Action<Button, ZALRADEXMessageBoxResult>((bttn, res) => {
                // CustomButton1 is the single "claim now" button passed above.
                if (res == ZALRADEXMessageBoxResult.CustomButton1) { //claim
                    DailyRewardManager.SharedInstance.MarkRewardAsClaimed(reward);
                    IAPManager.SharedInstance.CreditBalance(reward.Currency, reward.Amount);
                }
                else if (res == ZALRADEXMessageBoxResult.CustomButton2) { // dismiss
                    DailyRewardManager.SharedInstance.MarkRewardAsClaimed(reward);
                }
                //Reset Time
                {
                    // For a result other than the two buttons, the reward stays queued and is
                    // shown again on the next tick once processingReward is cleared.
                    reward.ResetLastRewardTime();
                }
                processingReward = false;
            }));
    }
}
