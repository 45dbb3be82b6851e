using UnityEngine;
using System.Collections;

/// <summary>
/// LoadingScreen shows scene while waiting for specified level to load up.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public string startSceneName = "MainMenu";

    /// <summary>
    /// Waits one second before loading the start scene, giving this loading screen time to appear.
    /// </summary>
    private void Awake()
    {
        SceneManager.Initialize();
        Application.targetFrameRate = SettingsManager.TargetFramerate;
        StartCoroutine(WaitForMainWindowThenLoad());
    }

    IEnumerator WaitForMainWindowThenLoad()
    {
        yield return new WaitForSeconds(1f);

        Application.LoadLevelAsync(startSceneName);
    }

    void Start()
    {
    }
}
