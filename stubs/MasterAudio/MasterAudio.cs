// Stand-in for the MasterAudio plug-in (the audio device; no sound here): it keeps the volumes and mute
// flags it is given and prints each sound it is asked to play.
using System;
using System.Globalization;

public static class MasterAudio
{
    public static float PlaylistMasterVolume { get; set; } = 1f;
    public static bool PlaylistsMuted { get; set; }

    public static void PlaySound(string soundName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "MasterAudio: play {0} at {1:0.##}{2}", soundName, volumePercentage,
            delaySoundTime > 0 ? string.Format(CultureInfo.InvariantCulture, " after {0:0.##} s", delaySoundTime) : ""));
    }

    public static void TriggerPlaylistClip(string clipName)
    {
        Console.WriteLine("MasterAudio: music " + clipName + (PlaylistsMuted ? " (muted)" : ""));
    }

    public static void PauseAllPlaylists()
    {
        Console.WriteLine("MasterAudio: playlists paused");
    }

    public static void ResumeAllPlaylists()
    {
        Console.WriteLine("MasterAudio: playlists resumed");
    }
}
