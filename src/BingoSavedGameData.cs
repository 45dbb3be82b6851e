/*
 * Saves, loads and deletes a bingo round in numbered slots through GameManager. Before saving,
 * each player's card data is turned into a string, and after loading it is rebuilt from that
 * string.
 */
using ValviTix.Bingo.BingoData;
using System.Collections.Generic;

public class BingoSavedGameData
{
    public string name { get; set; }
    public List<BingoPlayerMode> playerModes { get; set;}
    public BingoRoundData roundData {get; set;}

    public static bool SaveGame(string gameName, int index, BingoRoundData roundData)
    {
        BingoSavedGameData savedGame = new BingoSavedGameData();
        savedGame.name = gameName;
        savedGame.playerModes = new List<BingoPlayerMode>();
        // Opponent modes are copied into a new list rather than shared with the round settings.
        savedGame.playerModes.AddRange(roundData.Settings.LocalOpponentModes);
        savedGame.roundData = roundData;
        foreach(var playerData in roundData.Players) {
            playerData.PrepareSerializedCardDataString();
        }
        return ValviTix.ApplicationModel.GameManager.TrySaveGame<BingoSavedGameData>(index, savedGame);
    }

    public static BingoSavedGameData TryReadSavedGame(int index)
    {
        BingoSavedGameData savedGameData = null;
        if(ValviTix.ApplicationModel.GameManager.TryReadSavedGame<BingoSavedGameData>(index, ref savedGameData)) {
            if (savedGameData != null 
                && savedGameData.roundData != null
                && savedGameData.roundData.Players.Count > 0) {

                foreach(var player in savedGameData.roundData.Players) {
                    // Rebuilds each player's cards from the serialized string held in its CardData
                    // field.
                    player.LoadCardDataFromSerializedString(player.CardData);
                }
            }
            return savedGameData;
        }

        return null;
    }

    public static void DeleteSavedGame(int index)
    {
        // Deleting a saved game writes null into its slot.
        ValviTix.ApplicationModel.GameManager.TrySaveGame<BingoSavedGameData>(index, null);
    }
}
