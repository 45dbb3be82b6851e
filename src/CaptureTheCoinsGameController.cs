/*
 * Keeps the lasting state of a coin-capture mini-game and the helpers its screens share. The state
 * is a count of free rounds stored in PlayerPrefs, plus a ticket purchase from the shared bingo
 * wallet that refills it. The helpers cover a touch lockout, button tap effects, sound muting and
 * CanvasGroup fades. The first instance survives scene loads and is reached through the static
 * instance field. The round and purchase methods are static and read or write PlayerPrefs
 * directly, so they work without an instance. Rounds are seeded to five on first load, lowered by
 * callers and refilled by BuyRound.
 */
using UnityEngine;
using System.Collections;

using ValviTix.Bingo.BingoData;


public class CaptureTheCoinsGameController : MonoBehaviour {

	//Singleton Design Pattern
	public static CaptureTheCoinsGameController instance;
	//Use this variable as a reference to UI/GUI in scene
	public Camera UICamera;
	//Use this variable to store player's score
	public int score;
	//Use this variable to determine if game data reset is requeied
    public bool resetSettings;

    /// <summary>
    /// Gate that button handlers check before acting; DisableTouchForDelay clears it for a while.
    /// </summary>
    public bool isTouchAvailable = true;

    /// <summary>
    /// Mirrors the stored count only when LoadRoundSettings runs; the static round methods change
    /// PlayerPrefs without updating this field.
    /// </summary>
    public int remainingRounds = 5;
    public int coinsRewardPerCapture = 10;
    /// <summary>
    /// Paying EntryFee tickets buys RoundsPerEntryFee rounds, so by default one ticket gives three
    /// rounds.
    /// </summary>
    public static int EntryFee = 1;
    public static int RoundsPerEntryFee = 3;

    /// <summary>
    /// The presence of this key, not its value, marks that the first five rounds were granted.
    /// </summary>
    private static string SettingKeyFirstRoundDone = "MiniGame-CaptureTheCoins-FirstRoundDone";
    private static string SettingKeyRemainingRounds = "MiniGame-CaptureTheCoins-RemainingRounds";
    private static string SettingKeyScore = "MiniGame-CaptureTheCoins-Score";

    /// <summary>
    /// Setting this only changes the mute flag; ToggleSound also resumes or pauses the playlists.
    /// </summary>
    public bool isSoundAvailable
    {
        get
        {
            return !MasterAudio.PlaylistsMuted;
        }
        set
        {
            MasterAudio.PlaylistsMuted = !value;
        }
    }

    /// <summary>
    /// On first run the marker key is absent, so this writes it along with five rounds and saves.
    /// Later runs read the stored count. If the marker exists but the rounds key is gone, GetInt
    /// gives 0.
    /// </summary>
    void LoadRoundSettings()
    {
        if (!PlayerPrefs.HasKey(SettingKeyFirstRoundDone))
        {
            PlayerPrefs.SetInt(SettingKeyFirstRoundDone, 1);

            remainingRounds = 5;
            PlayerPrefs.SetInt(SettingKeyRemainingRounds, remainingRounds);
            PlayerPrefs.Save();
        }
        else
        {
            remainingRounds = PlayerPrefs.GetInt(SettingKeyRemainingRounds);
        }
    }

    /// <summary>
    /// Nothing is saved here, but the next LoadRoundSettings sees no marker and grants five rounds
    /// again.
    /// </summary>
    public static void ResetSettings()
    {
        PlayerPrefs.DeleteKey(SettingKeyFirstRoundDone);
        PlayerPrefs.DeleteKey(SettingKeyRemainingRounds);
        PlayerPrefs.DeleteKey(SettingKeyScore);
    }

    /// <summary>
    /// With no marker yet, play is allowed because LoadRoundSettings will grant the first five
    /// rounds.
    /// </summary>
    public static bool CanPlayFree()
    {
        if (!PlayerPrefs.HasKey(SettingKeyFirstRoundDone))
            return true;

        return GetRemainingRounds() > 0;
    }

    public static int GetRemainingRounds()
    {
        // A missing key counts as no rounds.
        if (!PlayerPrefs.HasKey(SettingKeyRemainingRounds))
            return 0;

        int rounds = PlayerPrefs.GetInt(SettingKeyRemainingRounds);

        return rounds;
    }

    public static void SetRemainingRounds(int newValue)
    {
        PlayerPrefs.SetInt(SettingKeyRemainingRounds, newValue);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// No clamping is done, so subtracting one from 0 stores -1; callers test with &lt;= 0.
    /// </summary>
    public static void AddRounds(int count)
    {
        int remainingRounds = GetRemainingRounds() + count;
        PlayerPrefs.SetInt(SettingKeyRemainingRounds, remainingRounds);
        PlayerPrefs.Save();
    }

    public static void SubtractRounds(int count)
    {
        AddRounds(-count);
    }

    public static bool CanBuyRound(int roundCost)
    {
        int balance = BingoPlayerWallet.SharedInstance.GetBalance(Currency.Ticket);

        // Equal balance is enough: with one ticket and a cost of one this returns true.
        if (balance >= roundCost)
            return true;

        return false;
    }

    public static bool BuyRound(int entryFee, int rounds)
    {
        if (CanBuyRound(entryFee))
        {
            BingoPlayerWallet.SharedInstance.Subtract(Currency.Ticket, entryFee);
            // This replaces the count rather than adding to it: buying three rounds with one left
            // leaves three, not four.
            SetRemainingRounds(rounds);
            return true;
        }

        return false;
    }

    void resetGame()
    {
        // Score is cleared first; the round count is then reloaded from PlayerPrefs.
        score = 0; 

        LoadRoundSettings();
    }
	// Awake function from Unity's MonoBehavior
	void Awake ()
	{
        // Runs before the duplicate check, so a copy that is about to be destroyed still reads or
        // seeds the stored rounds.
        LoadRoundSettings();

	    if (instance == null)
	    {
			instance = this;
			// Survives scene loads. Later copies hand the first one their scene's camera and destroy
			// themselves, so instance stays the first one.
			DontDestroyOnLoad(gameObject);
	    }
		else
		{
			instance.UICamera = UICamera;
			Destroy(gameObject);
		}

        // Runs on every Awake, copies included, so playlists resume after each scene load.
        MasterAudio.ResumeAllPlaylists();
	}
	
    public void DisableTouch()
    {
        isTouchAvailable = false;
    }

    public void EnableTouch()
    {
        isTouchAvailable = true;
    }

    public void DisableTouchForDelay(float delay = 0.5f)
    {
        // The earlier delay is stopped first so it can't turn touch back on early. The string form
        // is needed because StopCoroutine by name only stops coroutines started by name.
        StopCoroutine("DeactivateTouch");
        StartCoroutine("DeactivateTouch", delay);
    }

    IEnumerator DeactivateTouch(float delay)
    {
        isTouchAvailable = false;
        yield return new WaitForSeconds(delay);
        isTouchAvailable = true;
    }

    public void AddButtonTouchEffect()
    {
        MasterAudio.PlaySound("sfx-btntap");
    }
    public void AddButtonTouchEffect(GameObject btn)
    {
        MasterAudio.PlaySound("sfx-btntap");

        // Squashes x and stretches y by 0.3 and springs back over 0.7 seconds.
        iTween.PunchScale(btn, iTween.Hash("x", -0.3f, "y", 0.3, "time", .7f, "easetype", "linear"));
    }

    //Use this function to open the review page for the app
    public void OpenApplicationReviewURL()
    {
        ValviTix.ReviewManager.ReviewApp(null);
    }

    public void OpenMoreAppsURL()
    {
        Application.OpenURL("https://www.moreapps.example");
    }

    public GameObject SpawnPrefabFromResources(string path)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(path));
        // Drops Unity's "(Clone)" suffix so the instance has the same name as the prefab.
        go.name = go.name.Replace("(Clone)", string.Empty);
        return go;
    }

    public void ToggleSound()
    {
        // Flips the mute state and applies it to the playlists.
        isSoundAvailable = !isSoundAvailable;
        if (isSoundAvailable)
            MasterAudio.ResumeAllPlaylists();
        else
            MasterAudio.PauseAllPlaylists();
    }


    public void FadeInUIScreen(GameObject thisScreen)
    {
        // Screens without a CanvasGroup are left unchanged.
        if (thisScreen.GetComponent<CanvasGroup>())
        {
            StartCoroutine(FadeInCanvasGroup(thisScreen.GetComponent<CanvasGroup>()));
        }
    }

    /// <summary>
    /// Raises alpha by 0.075 once per frame from 0 to about 0.975, which takes about 15 frames. It
    /// then sets exactly 1, since the loop stops once the step would pass 1.
    /// </summary>
    IEnumerator FadeInCanvasGroup(CanvasGroup canvasGroup)
    {
        float opacity = 0;
        while (opacity <= 1)
        {
            yield return new WaitForEndOfFrame();
            canvasGroup.alpha = opacity;
            opacity += 0.075f;
        }

        canvasGroup.alpha = 1;
    }

    public void FadeOutUIScreen(GameObject thisScreen, bool disableOnFadeOut = false)
    {
        if (thisScreen.GetComponent<CanvasGroup>())
        {
            StartCoroutine(FadeOutCanvasGroup(thisScreen.GetComponent<CanvasGroup>(), disableOnFadeOut));
        }
    }

    /// <summary>
    /// Mirror of the fade-in, from 1 down to about 0.025. It then sets exactly 0 and only then
    /// deactivates the object if asked.
    /// </summary>
    IEnumerator FadeOutCanvasGroup(CanvasGroup canvasGroup, bool disableOnFadeOut = false)
    {
        float opacity = 1;
        while (opacity >= 0)
        {
            yield return new WaitForEndOfFrame();
            canvasGroup.alpha = opacity;
            opacity -= 0.075f;
        }

        canvasGroup.alpha = 0;
        if (disableOnFadeOut)
            canvasGroup.gameObject.SetActive(false);
    }
}
