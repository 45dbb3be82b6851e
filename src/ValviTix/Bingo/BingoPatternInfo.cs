/*
 * Pairs a winning pattern with the card cell indices that must all be valid daubs for it to match.
 */
using ValviTix.Bingo.BingoData;

namespace ValviTix.Bingo
{
	public class BingoPatternInfo
	{
		public BingoPatternInfo()
		{
			Pattern = WinningPattern.None;
			CellIndices = null;
		}

		public BingoPatternInfo(WinningPattern pattern, int[] indices)
		{
			Pattern = pattern;
			CellIndices = indices;
		}

		public WinningPattern Pattern { get; set; }

		public int[] CellIndices { get; set; }
	}
}
