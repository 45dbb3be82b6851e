/*
 * Handles the settings screen. The announcer volume slider is loaded from and written back to one
 * PlayerPrefs key. The reset button clears all player statistics only after a Yes/No confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Bingo.BingoData;

public class BingoGameSettings : MonoBehaviour
{
    public Slider announcerVolumeSlider;

	void Awake()
	{
		if (announcerVolumeSlider != null)
		{
			// Falls back to full volume (1) when the key has never been saved.
			announcerVolumeSlider.value = PlayerPrefs.GetFloat("masteraudio-group-volume-BingoAnnouncer", 1f);
		}
	}

	public void OnAnnouncerVoiceVolumeSliderValueChanged(float value)
	{
		PlayerPrefs.SetFloat("masteraudio-group-volume-BingoAnnouncer", value);
		// Written to disk immediately, so the value survives even if the app is closed before
		// PlayerPrefs would otherwise be flushed.
		PlayerPrefs.Save();
        Debug.Log(string.Format("Announcer volume changed to {0}", value));
	}

    public void OnResetStatisticsButtonClicked()
    {
        ResetStatistics();
    }

    private void ResetStatistics()
    {
        MessageBoxManager.ShowMessageBox("Reset All Stats", "Are you sure?", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.YesNo,
            (button, result) =>
            {
                // Any answer other than Yes leaves the statistics untouched. The second box only
                // confirms that the reset is done.
                if (result == ZALRADEXMessageBoxResult.Yes)
                {
                    BingoPlayerStatistics.SharedInstance.ResetAllStats();
                    MessageBoxManager.ShowMessageBox("Done", "All player's statistics is reset.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                }
            });
    }
}
