/*
 * Shows 'connect' or 'log out' on a label by polling Utility.Social each frame. A click logs in or
 * out, or shows a message box when no Facebook app id is configured.
 */
using UnityEngine;

using BradaVik;

public class FacebookLoginButton : MonoBehaviour
{
	public TextMesh label;
	public string permissions;
	public GameObject testButton;
	
	private bool _isLogin;

	void Awake() 
	{
		// testButton must be assigned in the inspector; it starts hidden.
		testButton.SetActive(false);
	}
		
	// Use this for initialization
	void Start () 
	{
		UpdateUI();
	}

	void Update()
	{
		// Refreshes the label only when the connection state changes, which also picks up sign-ins
		// and sign-outs made elsewhere.
		if (_isLogin != Utility.Social.IsFacebookConnected)
		{
			_isLogin = Utility.Social.IsFacebookConnected;
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		if (_isLogin)
		{
			label.text = "log out";
		}
		else
		{
			label.text = "connect";
		}
	}
	
	void OnFacebookLoginButtonClicked(GUIButton button)
	{
        if (string.IsNullOrEmpty(ValviTixApplicationSettings.SharedInstance.FacebookAppId))
        {
            // The Facebook App Id may be missing from the settings
            MessageBoxManager.ShowMessageBox("Missing Facebook Information", "This app support Facebook Connect but doesn't", "Faceebook App ID is missing.", string.Empty, ZALRADEXMessageBoxButtons.Close);
            return;
        }

        if (_isLogin)
		{
			Utility.Social.FacebookLogout((bool succeeded) =>
			{
				// Marks the button as logged out whatever the logout result.
				_isLogin = false;
				UpdateUI();
			});
		}
		else
		{
            Utility.Social.FacebookLogin(ValviTixApplicationSettings.SharedInstance.FacebookAppId, permissions, (bool succeeded) =>
            {
				// Rereads the state rather than trusting succeeded; a failed login leaves the
				// label unchanged.
				_isLogin = Utility.Social.IsFacebookConnected;
                if (_isLogin == true)
                {
                    UpdateUI();
                }
            });         
        }
	}

	void OnShowFBTestUIButtonClicked(GUIButton button)
	{
	}
	
	void OnFBInitComplete()
	{
        UpdateUI();			
	}

	void CallFBLogin()
	{
	}

	void CallFBLogout()
	{
		_isLogin = false;
		UpdateUI();
	}


}
