/*
 * Static helpers for setting up and checking bingo from seeds. A seed fixes a card's numbers and
 * the ball order, so the same seed rebuilds the same card or sequence under the same System.Random
 * implementation. Cards store their 25 cells column by column, and the standard patterns are
 * indices into that layout. IsBingo reads only cell states, never numbers.
 */
using System;
using System.Collections.Generic;
using ValviTix.Bingo.BingoData;

namespace ValviTix.Bingo
{
	/// <summary>
	/// A cell's index is column * 5 + row, so RowN takes index N of each column, and index 12 is
	/// the centre that both diagonals share.
	/// </summary>
	public class BingoEngine
	{
		// Predefined winning patterns
		public static List<BingoPatternInfo> AllStandard5x5BingoPatterns
			= new List<BingoPatternInfo>() {
			new BingoPatternInfo(WinningPattern.Row0, new int[] { 0, 5, 10, 15, 20 }),
			new BingoPatternInfo(WinningPattern.Row1, new int[] { 1, 6, 11, 16, 21 }),
			new BingoPatternInfo(WinningPattern.Row2, new int[] { 2, 7, 12, 17, 22 }),
			new BingoPatternInfo(WinningPattern.Row3, new int[] { 3, 8, 13, 18, 23 }),
			new BingoPatternInfo(WinningPattern.Row4, new int[] { 4, 9, 14, 19, 24 }),

			new BingoPatternInfo(WinningPattern.Column0, new int[] { 0, 1, 2, 3, 4 }),
			new BingoPatternInfo(WinningPattern.Column1, new int[] { 5, 6, 7, 8, 9 }),
			new BingoPatternInfo(WinningPattern.Column2, new int[] { 10, 11, 12, 13, 14 }),
			new BingoPatternInfo(WinningPattern.Column3, new int[] { 15, 16, 17, 18, 19 }),
			new BingoPatternInfo(WinningPattern.Column4, new int[] { 20, 21, 22, 23, 24 }),

			new BingoPatternInfo(WinningPattern.DiagonalTopLeftBottomRight, new int[] { 0, 6, 12, 18, 24 }),
			new BingoPatternInfo(WinningPattern.DiagonalBottomLeftTopRight, new int[] { 4, 8, 12, 16, 20 }),

			new BingoPatternInfo(WinningPattern.FourOutterCorners, new int[] {0, 20, 4, 24}),
		};

		/// <summary>
		/// Builds a 25-cell card from the seed with every cell undaubed and without a bonus, then
		/// marks centre cell 12 as a free daub.
		/// </summary>
		public static BingoCardData CreateCard(int id, int seed)
		{
			var card = new BingoCardData()
			{
				Id = id,
				Seed = seed,
				LastUpdate = 0,
				Cells = new List<BingoCellData>()
			};

			var numbers = GetCardNumbers(seed, 15, 5, 5);
			for (int i = 0; i < numbers.Length; i++)
			{
				card.Cells.Add(new BingoCellData()
				{
					Number = numbers[i],
					BonusType = CellBonusType.None,
					State = CellState.None,
					Version = 0
				});
			}

			// Mark the middle square as QS (Free Daub)
			card.Cells[12].State = CellState.FreeDaub;

			return card;
		}

		/// <summary>
		/// Column c draws rows distinct values from c*numbersPerColumn up to (c+1)*numbersPerColumn
		/// - 1, so with 15 per column, column 1 picks from 15 to 29, and values start at 0. rows
		/// must not exceed numbersPerColumn, or picking from the emptied list throws.
		/// </summary>
		public static int[] GetCardNumbers(int cardRandomSeed, int numbersPerColumn, int rows, int columns)
		{
			var rnd = new Random(cardRandomSeed);
			var cardNumbers = new List<int>();
			for (int col = 0; col < columns; col++)
			{
				var numbers = new List<int>();
				var cellNumbers = new List<int>();

				for (int i = col * numbersPerColumn; i < (col + 1) * numbersPerColumn; i++)
				{
					numbers.Add(i);
				}

				for (int row = 0; row < rows; row++)
				{
					int index = rnd.Next(0, numbers.Count);
					cellNumbers.Add(numbers[index]);
					numbers.RemoveAt(index);
				}

				cardNumbers.AddRange(cellNumbers);
			}

			if (cardNumbers.Count != rows * columns)
			{
				throw new Exception("Generated card's numbers count is invalid.");
			}

			return cardNumbers.ToArray();
		}

		/// <summary>
		/// Builds firstNumber through lastNumber inclusive, then in each of shuffleCount runs
		/// reshuffles the whole list once per ball by pulling random remaining elements; 0 to 74
		/// with one run makes 75 full passes, and shuffleCount 0 returns the ordered list.
		/// </summary>
		public static int[] CreateAndShuffleBalls(int seed, byte firstNumber, int lastNumber, int shuffleCount)
		{
			var numbers = new List<int>();
			for (int i = firstNumber; i <= lastNumber; i++)
			{
				numbers.Add(i);
			}

			var count = numbers.Count;

			var shuffledNumbers = new List<int>();
			shuffledNumbers.AddRange(numbers);

			List<int> outputNumbers;
			var rnd = new Random(seed);
			for (int run = 0; run < shuffleCount; run++)
			{
				for (int i = 0; i < shuffledNumbers.Count; i++)
				{
					outputNumbers = new List<int>();
					while (shuffledNumbers.Count > 0)
					{
						int index = rnd.Next(0, shuffledNumbers.Count);
						int number = shuffledNumbers[index];
						shuffledNumbers.RemoveAt(index);
						outputNumbers.Add(number);
					}

					shuffledNumbers = outputNumbers;
				}
			}

			if (count != shuffledNumbers.Count)
			{
				throw new Exception("Inconsistent balls count after shuffled.");
			}

			return shuffledNumbers.ToArray();
		}

		/// <summary>
		/// In strict mode, any cell whose state fails IsValidDaub returns InvalidNumberDaubed
		/// before any pattern is tried. Otherwise every pattern whose cells are all valid daubs is
		/// collected, so one call can report several patterns, such as a row and a column together.
		/// </summary>
		public static BingoValidationResult IsBingo(List<BingoCellData> cells, List<BingoPatternInfo> patterns, bool strictMode, out List<BingoPatternInfo> matchedPatterns)
		{
			matchedPatterns = new List<BingoPatternInfo>();

			if (strictMode)
			{
				for (int i = 0; i < cells.Count; i++)
				{
					if (!cells[i].State.IsValidDaub())
					{
						return BingoValidationResult.InvalidNumberDaubed;
					}
				}
			}

			foreach (var item in patterns)
			{
				var isMatch = true;
				for (int i = 0; i < item.CellIndices.Length; i++)
				{
					if (!cells[item.CellIndices[i]].State.IsValidDaub())
					{
						isMatch = false;
						break;
					}
				}

				if (isMatch)
				{
					matchedPatterns.Add(item);
				}
			}

			if (matchedPatterns.Count > 0)
			{
				return BingoValidationResult.Bingo;
			}

			return BingoValidationResult.NoPatternMatched;
		}

		/// <summary>
		/// Any mode not listed here, including every non-AI mode, gets 0 cards.
		/// </summary>
		public static int GetCPUCardsCount(BingoPlayerMode mode)
		{
			switch (mode)
			{
				case BingoPlayerMode.AIEasy:
					return 1;
				case BingoPlayerMode.AIIntermediate:
					return 2;
				case BingoPlayerMode.AIExpert:
					return 4;
				case BingoPlayerMode.AILegendary:
					return 4;
				default:
					return 0;
			}
		}
	}
}
