/*
 * Scene logic for puzzle bank administration. Start restarts the shared common music, NavigateBack
 * returns to the main menu, and CreateKnoxsRoomApp asks the puzzle bank to register an app and
 * logs the result.
 */
using UnityEngine;
using ValviTix;
using ValviTix.Services;

/// <summary>
/// Scene logic for PuzzleBankSettingsScene, puzzle bank management
/// </summary>
public class PuzzleBankSettingsScene : MonoBehaviour
{
    public GameObject progressUI;

    private void Start()
    {
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady(null, "SceneCommon");
    }

    private void NavigateBack()
    {
        LevelLoader.LoadLevel("MainMenu"); 
    }

    private void CreateKnoxsRoomApp()
    {
        PuzzleBank puzzleBank = PuzzleBank.SharedInstance;
        // Only a successful response is logged; any other status is dropped without a message.
        puzzleBank.CreateApp(string.Empty,
            "KnoxsRoom",
            delegate(ServiceResponse<PuzzleApp> response)
            {
                ServiceResponseStatus status = response.Status;
                if (status == ServiceResponseStatus.Success)
                {
                    Debug.Log("App created:" + response.Data.ToString());
                }
            });
    }

}
