/*
 * Gates the online lobby behind an age check stored in PlayerPrefs. Turning the toggle on shows
 * one of three arithmetic questions, and only one answer button per question sets the flag; any
 * other result turns the toggle back off. Turning the toggle off clears the flag. The play button
 * loads the lobby only while the flag is set, and UpdateButtons runs the online button's Animator
 * only then.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineGameModePanel : MonoBehaviour 
{
	public Image Image1;
	public Image Image2;
	public Animator onlineButtonAnimator;
	public Toggle onlineAgeToggle;

	public static string OnlineAgeVerifiedKey = "OnlineAgeVerifiedKey";

	void Start()
	{
		this.onlineAgeToggle.isOn = this.IsOnlineAgeVerified;
		this.UpdateButtons();
	}

	void UpdateButtons()
	{
		if (this.IsOnlineAgeVerified)
		{
			this.onlineButtonAnimator.enabled = true;
		}
		else
		{
			this.onlineButtonAnimator.enabled = false;
		}
	}

	public bool IsOnlineAgeVerified
	{
		get
		{
			// A missing key reads as 0, so the flag stays unset until 1 has been saved.
			return 1 == PlayerPrefs.GetInt(OnlineAgeVerifiedKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt(OnlineAgeVerifiedKey, value ? 1 : 0);
			// Saved immediately so the stored flag does not wait for a later PlayerPrefs write.
			PlayerPrefs.Save();
		}
	}

	public void OnOnlineAgeToggleClicked()
	{
		if (this.onlineAgeToggle.isOn)
		{
			// Integer Range excludes the maximum, giving 0 to 4: case 0 has a one-in-five chance,
			// cases 1 and 2 together two in five, and the default two in five.
			int symbol = UnityEngine.Random.Range(0, 5);

			switch (symbol)
			{
				case 0:
					MessageBoxManager.ShowMessageBox("Really?", 
					                                 "Please answer this question.",
					                                 "1234 + 225 = ???",
					                                 string.Empty,
					                                 new System.Collections.Generic.List<string>() { "1459", "1446", "2345" },
					                                 delegate(Button button, ZALRADEXMessageBoxResult result)
				{
					// Only CustomButton1 verifies here; any other result unchecks the toggle.
					if (result == ZALRADEXMessageBoxResult.CustomButton1)
					{
						this.IsOnlineAgeVerified = true;
						this.UpdateButtons();
					}
					else
					{
						this.onlineAgeToggle.isOn = false;
					}
				});					
					break;
				case 1:
				case 2:
					MessageBoxManager.ShowMessageBox("Let's Be Safe...", 
					                                 "Please answer this question.",
					                                 "331 - 225 = ???",
					                                 string.Empty,
					                                 new System.Collections.Generic.List<string>() { "114", "106", "86" },
					                                 delegate(Button button, ZALRADEXMessageBoxResult result)
				{
					// Here CustomButton2 is the accepted result.
					if (result == ZALRADEXMessageBoxResult.CustomButton2)
					{
						this.IsOnlineAgeVerified = true;
						this.UpdateButtons();
					}
					else
					{
						this.onlineAgeToggle.isOn = false;
					}
				});					
					break;
				default:
					MessageBoxManager.ShowMessageBox("Prove It!", 
					                                 "Please answer this question.",
					                                 "33 x 11 = ???",
					                                 string.Empty,
					                                 new System.Collections.Generic.List<string>() { "3311", "333", "363" },
					                                 delegate(Button button, ZALRADEXMessageBoxResult result)
				{
					// Here CustomButton3 is the accepted result.
					if (result == ZALRADEXMessageBoxResult.CustomButton3)
					{
						this.IsOnlineAgeVerified = true;
						this.UpdateButtons();
					}
					else
					{
						this.onlineAgeToggle.isOn = false;
					}
				});	
					break;
			}
		}
		else
		{
			this.IsOnlineAgeVerified = false;
			this.UpdateButtons();
		}
		
		// Runs right after a question is shown, before it is answered, so the Animator keeps the
		// old flag's state until a successful answer calls UpdateButtons again.
		this.UpdateButtons();
	}

	public void OnPlayButtonClicked()
	{
		if (this.IsOnlineAgeVerified)
		{
			LevelLoader.LoadLevel("OnlineLobbyScene");
		}
		else
		{
			MessageBoxManager.ShowMessageBox("Age Verification Required",
			                                 "To protect children from accidentally play online mode, please verify that you're at least 13 year old.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
		}
	}
}
