using ValviTix.Bingo.BingoData;

/// <summary>
/// The player's coins, tickets and XP. They are the balances IAPManager keeps, so coins won at bingo
/// pay the fees and tickets bought in the store reach the mini-games.
/// </summary>
public class BingoPlayerWallet : ZALRADEXSingleton<BingoPlayerWallet>
{
    public static string CurrencyName(Currency currency)
    {
        switch (currency)
        {
            case Currency.Coin:
                return "coin";
            case Currency.Ticket:
                return "ticket";
            default:
                return "xp";
        }
    }

    public int GetBalance(Currency currency)
    {
        return IAPManager.SharedInstance.GetCurrencyBalance(CurrencyName(currency));
    }

    public void Add(Currency currency, int amount)
    {
        IAPManager.SharedInstance.CreditBalance(CurrencyName(currency), amount);
    }

    public void Subtract(Currency currency, int amount)
    {
        IAPManager.SharedInstance.DebitBalance(CurrencyName(currency), amount);
    }
}
