using System;
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Bingo.BingoData;

/// <summary>
/// Lets the player pick how many cards to buy for the online round (1 to the room's maximum, as far
/// as the coins go). The fee is taken when the cards are created.
/// </summary>
public class BuyCardPanel : MonoBehaviour
{
	public Action<int> OnCardBought;
	public int CardsBought = 1;
	public BingoRoundSettings RoundSettings;
	public Text cardsCountText;
	public Text feeText;

	bool bought;

	int MaxCards
	{
		get
		{
			int balance = BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin);
			int affordable = RoundSettings.EntryFee > 0 ? balance / RoundSettings.EntryFee : BingoGameManager.RoomSettings.maxCardsPerPlayer;
			return Mathf.Min(BingoGameManager.RoomSettings.maxCardsPerPlayer, affordable);
		}
	}

	public void Show()
	{
		bought = false;
		gameObject.SetActive(true);
		UpdateTexts();
	}

	public void OnMoreCardsButtonClicked()
	{
		if (CardsBought < MaxCards)
		{
			CardsBought++;
		}
		UpdateTexts();
	}

	public void OnLessCardsButtonClicked()
	{
		if (CardsBought > 1)
		{
			CardsBought--;
		}
		UpdateTexts();
	}

	public void OnBuyButtonClicked()
	{
		if (CardsBought > MaxCards)
		{
			MessageBoxManager.ShowMessageBox("Not Enough Coins", string.Format("{0} cards cost {1} coins.", CardsBought, CardsBought * RoundSettings.EntryFee));
			return;
		}
		Buy(CardsBought);
	}

	/// <summary>
	/// At round start, a player who has bought nothing gets the cards chosen so far (at least one).
	/// </summary>
	public void ForceBuy()
	{
		if (!bought)
		{
			Buy(Mathf.Max(1, Mathf.Min(CardsBought, MaxCards)));
		}
	}

	void Buy(int cardsCount)
	{
		bought = true;
		CardsBought = cardsCount;
		gameObject.SetActive(false);
		if (OnCardBought != null)
		{
			OnCardBought(cardsCount);
		}
	}

	void UpdateTexts()
	{
		cardsCountText.text = CardsBought.ToString();
		feeText.text = string.Format("{0} coins", CardsBought * RoundSettings.EntryFee);
	}
}
