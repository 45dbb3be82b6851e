/*
 * First-run setup object that survives scene loads. On its first Update it checks a PlayerPrefs
 * flag. If the flag is unset, it sets music and sound volume to full, turns off pausing of system
 * background music, and saves the flag so later launches skip this step. If the flag already
 * exists, the GameObject is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class OOBE : MonoBehaviour
{
    private bool oobeRunning;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // The oobeRunning guard makes the flag check run only on the first Update.
        if (oobeRunning) return;

        oobeRunning = true;
        if (!PlayerPrefs.HasKey("OOBECompleted"))
            StartCoroutine(OOBEInitialize());
        else
            DestroyObject(this.gameObject);
    }

    private IEnumerator OOBEInitialize()
    {
        SoundManager.MusicVolume = 1f;
        SoundManager.SoundVolume = 1f;
        SoundManager.PauseSystemBackgroundMusic = false;

        // Saved immediately, so the first-run defaults are not applied again on the next launch.
        PlayerPrefs.SetInt("OOBECompleted", 1);
        PlayerPrefs.Save();
        DestroyObject(this);
    yield return null;
    }
}
