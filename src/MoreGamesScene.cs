/*
 * World-space version of the listing scene. Awake restarts the common music, builds the fixed
 * AppInfo list and skips the entry whose short link id matches the running app's own setting. For
 * each remaining entry with a store id for the platform, it instantiates a MoreGamesPanel and
 * appends it to the main panel's SwipePanel. Update watches Escape, Unity's mapping of the
 * hardware back key. Unless an open message box consumes the press, it loads the scene named in
 * the static NavigateBackTarget, or the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreGamesScene : MonoBehaviour
{
    /// <summary>
    /// Static so it survives scene loads; set it before loading this scene to choose where back
    /// leads. Null or empty falls back to "MainMenu".
    /// </summary>
    public static string NavigateBackTarget;
    public static string SceneName = "MoreGames";

    public GameObject mainPanel;
    public GameObject panelPrefab;
    
    private List<AppInfo> AppInfos = new List<AppInfo>();

    void Awake()
    {
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady(null, "SceneCommon");

        AppInfos = new List<AppInfo>()
        {
            new AppInfo("SpellItIcon300x300", "Spell It", "Spell it is a fun and challenging crossword\ngame that you can play anywhere and anytime,\nwith family, friends, or even random\nopponents online.",
                        "9981ec60-b90d-e011-9264-00237de2db9e", "3b050447-9030-43eb-8a6f-054a8b7ffc91", string.Empty, string.Empty, "spellit"),
            new AppInfo("KnoxsRoomIcon300x300", "Knox's Room", "Fun physics puzzle game that will keeps you\noccupied for hours.", "3bde1c42-a477-4cdc-a7a4-89dbee375055",
                        "9b736b00-f094-4ada-a990-b1c40eabe18d", "com.valvitix.knoxsroom", string.Empty, "knoxsroom"),
            new AppInfo("BingoIcon300x300", "Bingo", "The best classic BINGO on Windows Phone.", "ba7390c0-ae2a-446f-aa8d-7fa3bd2e7bb6", string.Empty, string.Empty, string.Empty, "bingo"),
            new AppInfo("FiiiishIcon300x300", "Fiiiish", "Raise your very own zombie penguin.", "e9820c17-8648-4fa9-bec6-a25c3595c418",
                        string.Empty, string.Empty, string.Empty, "fiiiish"),
            new AppInfo("TapTheBirdsIcon300x300", "Tap The Birds 2", "Can you help red birds protect their tree by\nchasing the blue ones away?", "863a25cb-ef83-4969-be0b-776c849833da",
                        "94e9d24e-807b-4e3c-8b79-36265a5a2bd4", "com.valvitix.tapthebirds3", string.Empty, "ttb"),
            new AppInfo("PokerPuzzleIcon300x300", "Poker Puzzle", "Love card game? Love puzzle?\ntry Poker Puzzle! (no gambling related)",  "f76f32d3-eca7-4763-9a71-718da23d8983",
                        "de652b8d-ef99-4759-89c4-1f00952bafef", string.Empty, string.Empty, "pokerpuzzle"),
            new AppInfo("2048FriendsIcon300x300", "2048 Friends", "Play popular 2048 games online!\nPlay with friends or random players.", "1f4a3461-ff55-4b4a-9a6e-001f119c4f28",
                        string.Empty, "com.valvitix.friends2048", string.Empty, "2048friends"),
        };

        foreach (var info in AppInfos)
        {
            // Keeps the current app out of its own listing by matching short link ids. Every entry
            // has a non-empty id, so an empty setting excludes nothing.
            if (ValviTixApplicationSettings.SharedInstance.NSTLLAppId == info.NSTLLAppId)
            {
                continue;
            }

            var platform = Application.platform;

            if (Application.isEditor)
            {
                // In the editor, Android rules apply, so only entries with a Google Play id get
                // panels.
                platform = RuntimePlatform.Android;
            }

            switch (platform)
            {
                case RuntimePlatform.MetroPlayerX86:
                case RuntimePlatform.MetroPlayerX64:
                case RuntimePlatform.MetroPlayerARM:
                case RuntimePlatform.WP8Player:
                    // Either Windows id is enough to list the entry on any Windows platform.
                    if (!string.IsNullOrEmpty(info.Win8AppId) || !string.IsNullOrEmpty(info.WP8AppId))
                    {
                        AddPanel(info);
                    }
                    break;

                case RuntimePlatform.BlackBerryPlayer:
                case RuntimePlatform.SamsungTVPlayer:
                case RuntimePlatform.Android:
                    if (!string.IsNullOrEmpty(info.AndroidAppId))
                    {
                        AddPanel(info);
                    }
                    break;

                case RuntimePlatform.IPhonePlayer:
                    // Every entry's iOS id is empty, so iPhone builds show no panels.
                    if (!string.IsNullOrEmpty(info.iOSAppId))
                    {
                        AddPanel(info);
                    }
                    break;

                default:
                    break;
            }
        }
    }

    private void AddPanel(AppInfo info)
    {
        // The prefab must carry a MoreGamesPanel; otherwise panel is null and SetData throws.
        GameObject go = Instantiate(panelPrefab, Vector3.zero, Quaternion.identity);
        MoreGamesPanel panel = go.GetComponent<MoreGamesPanel>();
        panel.SetData(info);
        panel.transform.parent = mainPanel.transform;
        // Every panel starts at the same local position (20, 0, 0). Each transform is appended to
        // the SwipePanel's items in creation order.
        panel.transform.localPosition = new Vector3(20, 0, 0);
        // mainPanel must have a SwipePanel component; if it does not, GetComponent returns null
        // and this line throws.
        mainPanel.GetComponent<SwipePanel>().items.Add(panel.transform);
    }

    // Use this for initialization
    void Start()
    {
        SceneManager.Initialize();
        for (int i = 0; i < AppInfos.Count; ++i)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        // HandleBackButton runs only on a frame where Escape went down. When it returns true, the
        // press belongs to a message box and no navigation happens.
        if (Input.GetKeyDown(KeyCode.Escape) && !MessageBoxManager.HandleBackButton())
        {
            OnHardwareBackButtonPressed();
        }
    }

    private void OnHardwareBackButtonPressed()
    {
        NavigateBack(null);
    }

    private void NavigateBack(object control)
    {
        if (!string.IsNullOrEmpty(NavigateBackTarget))
        {
             LevelLoader.LoadLevel(NavigateBackTarget);
        }
        else
        {
            LevelLoader.LoadLevel("MainMenu");
        }
    }
}
