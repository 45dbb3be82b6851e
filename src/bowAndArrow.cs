using UnityEngine;
using ValviTix.Bingo.BingoData;

/// <summary>
/// The archery mini-game's entry fee: free while the player has never played or has arrows left,
/// otherwise tickets buy more arrows. Kept in PlayerPrefs like Capture the Coins' rounds.
/// </summary>
public static class bowAndArrow
{
    private static string SettingKeyFirstRoundDone = "MiniGame-BowAndArrow-FirstRoundDone";
    private static string SettingKeyRemainingRounds = "MiniGame-BowAndArrow-RemainingRounds";

    public static bool CanPlayFree()
    {
        if (!PlayerPrefs.HasKey(SettingKeyFirstRoundDone))
            return true;

        return PlayerPrefs.GetInt(SettingKeyRemainingRounds, 0) > 0;
    }

    public static bool CanBuyRound(int roundCost)
    {
        return BingoPlayerWallet.SharedInstance.GetBalance(Currency.Ticket) >= roundCost;
    }

    public static bool BuyRound(int entryFee, int rounds)
    {
        if (CanBuyRound(entryFee))
        {
            BingoPlayerWallet.SharedInstance.Subtract(Currency.Ticket, entryFee);
            PlayerPrefs.SetInt(SettingKeyRemainingRounds, rounds);
            PlayerPrefs.Save();
            return true;
        }

        return false;
    }
}
