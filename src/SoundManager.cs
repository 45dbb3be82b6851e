/*
 * Plays playlist music and sound effects through MasterAudio, and keeps the player's switches,
 * volumes and system-music pause flag in PlayerPrefs, saving on every change. currentMusic
 * remembers the last clip started, with its source and volume. PlayMusicWhenReady restarts the
 * playlist only when the clip name differs, so after InvalidateInstance a new scene asking for the
 * same clip just attaches its source. The playlist's master volume is the saved music volume times
 * the clip's own volume, and only UpdateMusicVolume sets it.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects, played through MasterAudio. The sound and music switches and volumes are
/// kept in PlayerPrefs. The scene's music keeps playing across scenes while its clip is the same.
/// </summary>
public static class SoundManager
{
    private const string SoundsOnKey = "SoundManager-SoundsOn";
    private const string MusicOnKey = "SoundManager-MusicOn";
    private const string SoundVolumeKey = "SoundManager-SoundVolume";
    private const string MusicVolumeKey = "SoundManager-MusicVolume";
    private const string PauseSystemBackgroundMusicKey = "SoundManager-PauseSystemBackgroundMusic";

    /// <summary>
    /// Null until PlayMusicWhenReady first gets a clip name; it then stays across scenes, because
    /// only its Source is cleared.
    /// </summary>
    private static MusicInfo currentMusic;

    public static bool IsSoundsOn
    {
        // A missing key counts as on, so sounds and music start enabled; the volumes default to 1
        // and the system-music pause flag to off.
        get { return PlayerPrefs.GetInt(SoundsOnKey, 1) == 1; }
    }

    public static bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt(MusicOnKey, 1) == 1; }
    }

    public static float SoundVolume
    {
        get { return PlayerPrefs.GetFloat(SoundVolumeKey, 1f); }
        // Stored as given, with no clamping; each PlaySoundFx reads it again, so it applies from
        // the next sound.
        set { SetFloat(SoundVolumeKey, value); }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat(MusicVolumeKey, 1f); }
        // Music already playing keeps its level until UpdateMusicVolume runs again.
        set { SetFloat(MusicVolumeKey, value); }
    }

    public static bool PauseSystemBackgroundMusic
    {
        get { return PlayerPrefs.GetInt(PauseSystemBackgroundMusicKey, 0) == 1; }
        set { SetInt(PauseSystemBackgroundMusicKey, value ? 1 : 0); }
    }

    /// <summary>
    /// A new scene: its audio source is not known yet, the music clip stays.
    /// </summary>
    public static void InvalidateInstance()
    {
        if (currentMusic != null)
        {
            currentMusic.Source = null;
        }
    }

    /// <summary>
    /// Plays that music clip unless it is already playing; with no clip, the last one again.
    /// </summary>
    public static void PlayMusicWhenReady(AudioSource source = null, string clipName = null, float volume = 1f)
    {
        if (clipName == null)
        {
            if (currentMusic == null)
            {
                return;
            }
            clipName = currentMusic.ClipName;
        }
        else if (currentMusic != null && currentMusic.ClipName == clipName)
        {
            currentMusic.Source = source;
            return;
        }

        // A null name, which replays the last clip, also ends here, so its volume becomes the
        // volume argument (1 by default) rather than the one it had.
        currentMusic = new MusicInfo(source, clipName, volume);
        MasterAudio.PlaylistsMuted = !IsMusicOn;
        UpdateMusicVolume();
        MasterAudio.TriggerPlaylistClip(clipName);
    }

    public static void PlaySoundFx(AudioSource source, string soundName, float volume = 1f)
    {
        if (IsSoundsOn)
        {
            MasterAudio.PlaySound(soundName, volume * SoundVolume);
        }
    }

    public static void PauseMusic()
    {
        MasterAudio.PauseAllPlaylists();
    }

    public static void ResumeMusic()
    {
        MasterAudio.ResumeAllPlaylists();
    }

    public static void TurnSoundsOn()
    {
        SetInt(SoundsOnKey, 1);
    }

    public static void TurnSoundsOff()
    {
        SetInt(SoundsOnKey, 0);
    }

    public static void TurnMusicOn()
    {
        SetInt(MusicOnKey, 1);
        // Only the mute flag changes here; the playlist master volume is recalculated only by
        // UpdateMusicVolume.
        MasterAudio.PlaylistsMuted = false;
    }

    public static void TurnMusicOff()
    {
        SetInt(MusicOnKey, 0);
        MasterAudio.PlaylistsMuted = true;
    }

    public static void UpdateMusicVolume()
    {
        float volume = currentMusic != null ? currentMusic.Volume : 1f;
        // For example, a saved music volume of 0.5 and a clip volume of 0.8 give 0.4; with music
        // off the result is 0 whatever they are.
        MasterAudio.PlaylistMasterVolume = IsMusicOn ? MusicVolume * volume : 0f;
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    private static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }
}
