using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene script that runs its setup once from the first Update, then sends the hardware back
/// button to the main menu.
/// </summary>
public class TutorialScene : MonoBehaviour
{
    private bool initializationStarted = false;

    // Use this for initialization
    void Start()
    {

    }

    void BeginInitialize()
    {
        if (!initializationStarted)
        {
            initializationStarted = true;
            StartCoroutine(InitializeCoro());
        }
    }

    IEnumerator InitializeCoro()
    {
        // Initialize runs again after a frame so objects created during the first pass are picked
        // up. Only then is the progress indicator hidden.
        SceneManager.Initialize();
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady(null, "SceneCommon");

        yield return new WaitForEndOfFrame();

        SceneManager.Initialize();

        yield return new WaitForEndOfFrame();
        ProgressIndicator.Hide();
    }

    // Update is called once per frame
    void Update()
    {
        // Initialization is started from the first frame instead of on load,
        // so that the scene's managers are available
        BeginInitialize();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open message box takes the back key first. The scene only leaves when no box
            // handled it.
            if (!MessageBoxManager.HandleBackButton())
            {
                OnHardwareBackButtonPressed();
            }
        }
    }

    /// <summary>
    /// Called if hardware back button on touch device is clicked
    /// </summary>
    private void OnHardwareBackButtonPressed()
    {
        LevelLoader.LoadLevel("MainMenu");
    }
}
