using ValviTix.Bingo.BingoData;

/// <summary>
/// What the bingo screens share: the controller of the round being played and the online room's
/// settings.
/// </summary>
public static class BingoGameManager
{
    private static BingoOnlineRoomSettingsData roomSettings = new BingoOnlineRoomSettingsData();

    public static IBingoGameController CurrentBingoGameController { get; set; }

    public static BingoOnlineRoomSettingsData RoomSettings
    {
        get { return roomSettings; }
        set { roomSettings = value; }
    }
}

/// <summary>
/// A bingo round's controller, local or online.
/// </summary>
public interface IBingoGameController
{
    BingoRoundData RoundData { get; set; }

    bool IsAllDrawnNumbersPanelVisibled { get; }

    void ShowAllDrawnNumbersPanel();

    void HideAllDrawnNumbersPanel();
}

/// <summary>
/// A player at the table, human or AI, with its cards.
/// </summary>
public interface IBingoPlayerController
{
    void SetRoundData(BingoRoundData roundData, BingoPlayerData playerData);

    void RotateCardUI(bool forward);

    void UpdateCardPosition(bool animate, float animationTime);

    void SetNumberAsDrawn(int ballNumber);

    void OnBingo(BingoWinningInfo info);
}
