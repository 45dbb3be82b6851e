/// <summary>
/// Packs one player's bingo state into a flat int array and back. Slots 0 to 3 hold PlayerId,
/// TimeMS, Score and Tile, and the remaining slots hold the board. A 25-cell board gives a 29-int
/// array, and FromIntArray reads 29 - 4 = 25 cells from index 4. ToIntArray writes into a new
/// array, and a null Board gives just four ints.
/// </summary>
public class BingoGameData {
	public BingoGameData()
	{
		PlayerId = -1;
	}
	
	public BingoGameData(int id, int time, int score, int tile, int[] board, int startIndex, int length)
	{
		PlayerId = id;
		TimeMS = time;
		Score = score;
		Tile = tile;
		if (board != null)
		{
			Board = new int[length];
			for (int i = 0; i < length; ++i)
			{
				Board[i] = board[startIndex + i];
			}
		}
	}
	
	public int PlayerId { get; set; }
	public int TimeMS { get; set; }
	public int Score { get; set; }
	public int Tile { get; set; }
	public int[] Board { get; set; }
	
	public static BingoGameData FromIntArray(int[] data)
	{
		return new BingoGameData(data[0], /*Player Id*/ data[1] /*TimeMS*/, data[2] /*Score*/, data[3], /*Tile*/ data, 4 /*StartIndex of Board*/, data.Length - 4/*length of Board*/);
	}
	
	public int[] ToIntArray()
	{
		// Make a copy.
		int[] data = new int[4 + (Board != null ? Board.Length : 0)];

		data[0] = PlayerId;// Player Id
		data[1] = TimeMS; // TimeMS
		data[2] = Score;  // Score
		data[3] = Tile;   // Tile

		int index = 4;
		if (Board != null)
		{
			for (int i = 0; i < Board.Length; ++i)
			{
				data[index + i] = Board[i];
			}
		}
		return data;
	}
}
