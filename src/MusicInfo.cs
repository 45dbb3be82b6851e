/*
 * Bundles an audio source, a clip name and a volume into one mutable record that is handed around
 * as a unit.
 */
using UnityEngine;

public class MusicInfo
{
    public MusicInfo(AudioSource source, string clipName, float volume)
    {
        Source = source;
        ClipName = clipName;
        Volume = volume;
    }

    public AudioSource Source { get; set; }

    public string ClipName { get; set; }

    public float Volume { get; set; }
}
