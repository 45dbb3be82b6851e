using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewardSettings : ScriptableObject {
    private const string rewardSettingsAssetName = "DailyRewards";
    private const string rewardSettingsPath = "ValviTix/Resources";
    private const string rewardSettingsAssetExtension = ".asset";
    private static DailyRewardSettings instance;

    private static DailyRewardSettings Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(rewardSettingsAssetName) as DailyRewardSettings;
                if (instance == null) {
                    Debug.LogWarning("DailyRewardsasset doesn't exists.");
                    instance = ScriptableObject.CreateInstance<DailyRewardSettings>();
                }
            }
            return instance;
        }
    }

    public static DailyRewardSettings SharedInstance {
        get { return Instance; }
    }

    List<DailyRewardInfo> rewards = new List<DailyRewardInfo>();

    [SerializeField]
    string[] rewardNames = new string[] { "Gold coins" };

    [SerializeField]
    string[] rewardCurrencyNames = new string[] { "gold coin" };

    [SerializeField]
    int[] rewardAmounts = new int[] { 10 };

    [SerializeField]
    float[] rewardIntervals = new float[] { 1.0f };

    public List<DailyRewardInfo> Rewards {
        get {
            if (rewards.Count == 0) {
                for (int i = 0; i < rewardNames.Length; i++) {
                    rewards.Add(new DailyRewardInfo() { 
                        Name = rewardNames[i], 
                        Currency = rewardCurrencyNames[i],
                        Amount = rewardAmounts[i],
                        Interval = rewardIntervals[i]
                    });
                }
            }
            return rewards;
        }
    }

    public void SetRewardName (int index, String value) {
        if (rewardNames[index] != value) {
            rewardNames[index] = value;
            DirtyEditor();
        }
    }

    public void SetRewardCurrency (int index, String value) {
        if (rewardCurrencyNames[index] != value) {
            rewardCurrencyNames[index] = value;
            DirtyEditor();
        }
    }

    public void SetRewardAmount (int index, int value) {
        if (rewardAmounts[index] != value) {
            rewardAmounts[index] = value;
            DirtyEditor();
        }
    }

    public void SetRewardInterval (int index, float value) {
        if (rewardIntervals[index] != value) {
            rewardIntervals[index] = value;
            DirtyEditor();
        }
    }

    public string[] Names { get { return rewardNames;} }

    public string[] Currencies { get { return rewardCurrencyNames; } }

    public int[] Amounts { get { return rewardAmounts; } }

    public float[] Intervals { get { return rewardIntervals; } }

    public void Add () {
        AddEntry<string>(ref rewardNames, "untitled");
        AddEntry<string>(ref rewardCurrencyNames, "untitled");
        AddEntry<int>(ref rewardAmounts, 0);
        AddEntry<float>(ref rewardIntervals, 1);

        DirtyEditor();
    }

    public void Remove (int index) {
        RemoveEntry<string>(ref rewardNames, index);
        RemoveEntry<string>(ref rewardCurrencyNames, index);
        RemoveEntry<int>(ref rewardAmounts, index);
        RemoveEntry<float>(ref rewardIntervals, index);

        DirtyEditor();
    }

    // Utilities
    void AddEntry<T>(ref T[] source, T value) {
        List<T> list = new List<T>();
        list.AddRange(source);
        list.Add(value);
        source = list.ToArray();
    }

    void RemoveEntry<T>(ref T[] source, int index) {
        List<T> list = new List<T>();
        list.AddRange(source);
        list.RemoveAt(index);
        source = list.ToArray();
    }

    private static void DirtyEditor () {
        // Rewards is built again from the changed entries.
        Instance.rewards.Clear();
#if UNITY_EDITOR
        UnityEditor.EditorUtility.SetDirty(Instance);
        UnityEditor.AssetDatabase.SaveAssets();
        UnityEditor.AssetDatabase.Refresh();
#endif
    }
}
