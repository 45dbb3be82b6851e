/*
 * Runs on a throttled tick to open a scene queued in the static StartScene. After a
 * Facebook-connect launch, it instead returns to the scene stored in FacebookContext before
 * sign-in. Callers set these statics, and the next tick acts on them once and clears them. Any NFC
 * level data in PuzzleBank is cleared on every frame, outside the throttle.
 */
using UnityEngine;
using BradaVik;
using System;
using ValviTix.ApplicationModel;

public class SceneManager : ZALRADEXSingleton<SceneManager> 
{
	/// <summary>
	/// Seconds between checks; at 60 frames per second, 0.5 gives about one check every 30 frames.
	/// </summary>
	public static float UpdateLoopInterval = 0.5f;

	public static string LatestSceneParams;
	public static FacebookContext FacebookContext;

	public static string StartScene { get; set; }
	public static string StartSceneParams { get; set; }
	private float timeToNextUpdate = 0;

	public static bool LaunchedByFacebookConnect = false;


	// Update is called once per frame
	override protected void OnUpdateOverride() {

		timeToNextUpdate -= Time.deltaTime;
		if(timeToNextUpdate<=0) {
			timeToNextUpdate = UpdateLoopInterval;

			if(!string.IsNullOrEmpty(StartScene)) {

				string scene = StartScene.ToLower();
				LatestSceneParams = StartSceneParams;
				// Cleared before loading, so a request is acted on only once.
				StartScene = string.Empty;
				StartSceneParams = string.Empty;

				switch(scene) {
				case "onlinelevels": 
					MostDownloadLevelsScene.Open(MostDownloadLevelsScene.ListType.Daily);
					break;
				default:
					LevelLoader.LoadLevel(scene);
					break;
				}
			} else if(LaunchedByFacebookConnect) { 
				LaunchedByFacebookConnect = false;

				if(FacebookContext == null) {
					FacebookContext = GameManager.ReadSetting<FacebookContext>("FacebookContext", null);
				}
				if(FacebookContext != null && !string.IsNullOrEmpty(FacebookContext.PreSignInSceneName)) {
					FacebookContext ctx = FacebookContext;
					FacebookContext = null;
					LevelLoader.LoadLevel(ctx.PreSignInSceneName);
				}
			}
		}


		if(!string.IsNullOrEmpty(PuzzleBank.NFCReceivedLevelData)) {
			PuzzleBank.NFCReceivedLevelData =  string.Empty;
		}
	}

	public static void Initialize()
	{
		SceneManager sceneManager = SceneManager.SharedInstance;
		if(sceneManager == null) {
			Debug.LogError("Cannot load SceneManager");
			return;
		}

		Debug.Log("SceneManager loaded.");
	}
}
