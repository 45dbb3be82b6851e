/*
 * Holds one player's state for a round: identity, wins and earnings per currency, plus cards kept
 * in a private dictionary keyed by index that round-trips through the CardData JSON string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValviTix.Bingo.BingoData
{
	public class BingoPlayerData
	{
		private Dictionary<int, BingoCardData> _cards = new Dictionary<int, BingoCardData>();

		public BingoPlayerData()
		{
			Wins = new List<BingoWinningInfo>();
			Earning = new Dictionary<Currency, int>();
		}

		public int Id { get; set; }

		public bool IsOnline { get; set; }

		public BingoPlayerMode Mode { get; set; }

		public string Name { get; set; }

		public string CardData { get; set; }
		public int CardsCount { get; set; }

		public string AvatarUri { get; set; }
		public BingoPlayerStatus Status { get; set; }
		public int CPUIndex { get; set; }

		public List<BingoWinningInfo> Wins { get; set; }

		public Dictionary<Currency, int> Earning { get; set; }

		/// <summary>
		/// Returns null for an index that has no card.
		/// </summary>
		public BingoCardData GetCard(int index)
		{
			if (_cards.ContainsKey(index))
			{
				return _cards[index];
			}

			return null;
		}

		/// <summary>
		/// Adds or overwrites the card at this index; CardsCount is not changed here.
		/// </summary>
		public void SetCard(int index, BingoCardData cardData)
		{
			_cards[index] = cardData;
		}

		/// <summary>
		/// CardData is refreshed only by this call, so it must run after the last SetCard before
		/// CardData is saved.
		/// </summary>
		public void PrepareSerializedCardDataString()
		{
			CardData = JsonConvert.SerializeObject(_cards);
		}

		/// <summary>
		/// Replaces all cards; null or empty input leaves no cards and CardsCount at 0, and
		/// otherwise CardsCount equals the number of entries read.
		/// </summary>
		public void LoadCardDataFromSerializedString(string cardData)
		{
			_cards = new Dictionary<int, BingoCardData>();
			CardsCount = 0;

			if (string.IsNullOrEmpty(cardData))
			{
				return;
			}

			var value = JsonConvert.DeserializeObject<Dictionary<int, BingoCardData>>(cardData);
			foreach (KeyValuePair<int, BingoCardData> pair in value)
			{
				_cards.Add(pair.Key, pair.Value);
				CardsCount++;
			}
		}

		public void RecordEarning(Currency currency, int amount)
		{
			// Store the amount that a player earned by currency type.
			if (!Earning.ContainsKey(currency))
				Earning.Add(currency, amount);
			else
				Earning[currency] += amount;
		}
	}
}
