/*
 * Inspector-configured defaults for one online room type. BingoOnlineRoomButton copies these
 * values into the shared room settings, and bingoRoomType becomes the matchmaking key.
 */
using UnityEngine;

public class BingoOnlineRoomSettings : MonoBehaviour {
	public string title;
	public int entryFeePerCard = 5;
	public int maxCardsPerPlayer = 4;
	public int maxBingosPerCard = 1;
	public int maxPlayers = 20;
	public float ballCallingInterval = 4f;
    public bool autoDaub;
    public int xpPerDaub = 1;
    public int xpPerBingo = 100;
    public int minimumXP = 100;
    public float waitTimeBeforeGameStart = 15f;
    public bool allowPlayAlone = false;
    public string bingoRoomType = "BingRoom-5-4-20-4";
}
