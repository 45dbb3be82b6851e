/*
 * Shows the player's lifetime statistics once, in Start. Each of eight Text fields receives one
 * integer stat from the shared BingoPlayerStatistics instance. Nothing refreshes the values
 * afterwards, so later changes such as a stats reset appear only when a new instance runs Start.
 */
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Bingo.BingoData;

public class PlayerStatsPanel : MonoBehaviour
{
    public Text totalGamesText;
    public Text totalCardsText;
    public Text totalBingosText;
    public Text firstPlaceText;
    public Text secondPlaceText;
    public Text thirdPlaceText;
    public Text totalXPText;
    public Text coinsText;

    // Use this for initialization
    void Start()
    {
        // Every stat is read as an int. All eight Text references must be assigned; a null one
        // throws here, and the fields after it stay unset.
        totalGamesText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.GamesPlayed).ToString();
        totalCardsText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.CardsPlayed).ToString();
        totalBingosText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.Bingoed).ToString();
        firstPlaceText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.FirstPlaceFinished).ToString();
        secondPlaceText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.SecondPlaceFinished).ToString();
        thirdPlaceText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.ThirdPlaceFinished).ToString();
        totalXPText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.XPEarned).ToString();
        coinsText.text = BingoPlayerStatistics.SharedInstance.GetStat<int>(PlayerStat.CoinEarned).ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
