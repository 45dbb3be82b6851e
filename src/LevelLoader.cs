/*
 * Moves between scenes with a progress display. LoadLevel stores the target and return scenes in
 * static fields, shows a progress indicator and starts an async load of the lowercased target
 * name. A LevelLoader component, on its first Update, starts its own async load of TargetLevelName
 * and writes the progress to progressText.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the target level asynchronously
/// </summary>
public class LevelLoader : MonoBehaviour
{
    public static string TargetLevelName = "LevelDesigner";
    public static string NavigateBackLevelName = "MainMenu";
    /// <summary>
    /// Keyed by the lowercased level name and only ever set to true, so having the key is what
    /// counts.
    /// </summary>
    public static Dictionary<string, bool> IsLevelLoadedOnce = new Dictionary<string, bool>();

    public ShadowedText progressText;

    private AsyncOperation loadingOp = null;
    private bool isStarted = false;
    private float _lastProgress = 0;

    /// <summary>
    /// Initiate loading a level
    /// </summary>
    /// <param name="targetLevel">Level you want to load.</param>
    /// <param name="currentLevel">Current level you're in, will load back this level later on.</param>
    public static void LoadLevel(string targetLevel, string currentLevel = null, bool showLoadingScene = true)
    {
        // A null or empty currentLevel makes the active scene the return target.
        if (string.IsNullOrEmpty(currentLevel))
        {
            NavigateBackLevelName = Application.loadedLevelName;
        }
        else
        {
            NavigateBackLevelName = currentLevel;
        }
        TargetLevelName = targetLevel;

        var levelName = targetLevel.ToLower();
        ProgressIndicator.Show("Loading...");

        Application.LoadLevelAsync(levelName);

        // The ContainsKey guard stops Dictionary.Add from throwing when the same level loads a
        // second time.
        if (!IsLevelLoadedOnce.ContainsKey(levelName))
        {
            IsLevelLoadedOnce.Add(levelName, true);
        }
    }

    #region Messages

    /// <summary>
    /// isStarted makes LoadCoro start only on the first frame.
    /// </summary>
    void Update()
    {
        if (!isStarted)
        {
            isStarted = true;
            StartCoroutine(LoadCoro());
        }

        if (loadingOp != null && _lastProgress != loadingOp.progress)
        {
            _lastProgress = loadingOp.progress;
            // Redrawn only when progress changes. Progress 0.25 gives Mathf.Round(25.5) = 26,
            // since Mathf.Round picks the even neighbour on a .5.
            progressText.Text = string.Format("Loading... ({0})%", Mathf.Round(loadingOp.progress * 100 + 0.5f));
        }
    }

    #endregion

    private System.Collections.IEnumerator LoadCoro()
    {
        loadingOp = Application.LoadLevelAsync(TargetLevelName);
        yield return loadingOp;
    }
}
