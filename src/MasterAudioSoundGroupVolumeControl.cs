using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Comments below refer to the saved volume; the label refresh in Update also runs in the editor.
/// </summary>
[ExecuteInEditMode] // this is so that the text updates in the inspector
public class MasterAudioSoundGroupVolumeControl : MonoBehaviour
{
	public Slider volumeSlider;
	public string SoundGroupName = "BackgroundMusic";
	public string SliderTitle = "Music";
	public Text sliderTitleText;

    public bool ControlMasterPlayListVolume = false;
    public bool ControlMasterMixerVolume = false;

    private string settingKey;

    private void Awake()
    {
        // The key includes the group name, so each group keeps its own saved volume.
        // GetSoundGroupVolume builds the same key, so both must keep this format.
        settingKey = "masteraudio-group-volume-" + SoundGroupName;

        // set slider's initial value
        if (volumeSlider != null)
        { // otherwise, you can just use this class to load the saved volume setting.
            // If nothing has been saved yet, the slider starts at full volume, 1.
            float value = PlayerPrefs.GetFloat(settingKey, 1);
            volumeSlider.value = value;
        }

        // set label
        if (sliderTitleText != null)
        {
            sliderTitleText.text = SliderTitle;
        }
    }

	void Update()
	{
		// The label is only reassigned when it differs, so edits to SliderTitle show up without
		// writing the text every frame.
		if (sliderTitleText != null && sliderTitleText.text != SliderTitle) {
			sliderTitleText.text = SliderTitle;
		}
	}

	public void OnVolumeSliderValueChanged(float value)
	{
        if (ControlMasterPlayListVolume)
        {
            MasterAudio.PlaylistMasterVolume = value; // change playlist master volume
        }

        // Saved right away so the value is kept even if the app is killed without a normal
        // shutdown.
        PlayerPrefs.SetFloat(settingKey, value);
        PlayerPrefs.Save();

        #region debug
        Debug.Log(string.Format("MasterAudio '{0}' group volume changed to {1}", SoundGroupName, value));
        #endregion
	}

    // other class can uses this method to load group volume
    public static float GetSoundGroupVolume(string groupName, float defaultValue = 1f)
    {
        return PlayerPrefs.GetFloat("masteraudio-group-volume-" + groupName, defaultValue);
    }
}
