using UnityEngine;

/// <summary>
/// Applies the saved background-music volume to the playlist master volume before other scripts run
/// their Start.
/// </summary>
public class MasterAudioSettingsLoader : MonoBehaviour
{
    // Use this for initialization
	void Awake () 
    {
        float volume = GetSoundGroupVolume("BackgroundMusic", 1);
        MasterAudio.PlaylistMasterVolume = volume;        
	}
	
	/// <summary>
	/// Gets the sound group volume.
	/// </summary>
	/// <returns>The sound group volume.</returns>
	/// <param name="groupName">Group name.</param>
	/// <param name="defaultValue">Default value.</param>
	public static float GetSoundGroupVolume(string groupName, float defaultValue){
		// The key is "masteraudio-group-volume-" followed by the group name. If it is missing,
		// defaultValue is returned.
		return PlayerPrefs.GetFloat("masteraudio-group-volume-"+groupName,defaultValue);
	}

}
