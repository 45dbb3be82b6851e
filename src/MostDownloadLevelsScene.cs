/*
 * Shows one of several online puzzle lists, chosen by the static listType, fetched from the puzzle
 * bank and cached in static fields so they outlive scene reloads. Update waits for PuzzleBank to
 * be ready, then counts down a refresh timer for the current type. At zero, RefreshList asks
 * RefreshListHelper for the list, which downloads only if the last stamp is over three minutes
 * old. Both the cached list and the downloaded result reach the panel through _listToPopulate,
 * which Update consumes once per hand-off. GoToState drives the progress indicator between the
 * waiting, refreshing and idle states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BradaVik;
using ValviTix.Services;


/// <summary>
/// Scene logic for MostDownloadScene.
/// </summary>
public class MostDownloadLevelsScene : MonoBehaviour
{
    /// <summary>
    /// Max is the count of real types. Awake loops up to it to seed the timers, so a new type must
    /// go before it.
    /// </summary>
    public enum ListType
    {
        MostDownloads,
        Daily,
        Weekly,
        StaffPicks,
        Friends,
        Max
    };
    /// <summary>
    /// Seconds between automatic refreshes, 300 by default, and the value each timer is reset to.
    /// </summary>
    public float downloadDataInterval = 5 * 60.0f;
    public Vector2 buttonHideDockOrigin = new Vector2(1.3f, 1.3f);
    public Vector2 buttonShowDocPosition = new Vector2(1.3f, 0.0f);
    public float buttonAnimationDuration = 0.5f;

    public SwipePanel mainPanel;
    public FollowCamera playButton;
    public GameObject itemTemplate;
    public ShadowedText subtitleText;
    public Transform titleNewLevels;
    public Transform titlePopularLevels;
    public Transform titleStaffPicks;

    /// <summary>
    /// UpdateMetadata overwrites these for each handled type. {0} receives the list length in
    /// PopulateList.
    /// </summary>
    public string titleFormat = string.Empty;
    public string titleNoRecordFormat = string.Empty;

    /// <summary>
    /// The last list handed to the panel for each type. Start reads it, so a reopened scene shows
    /// the old data before any refresh.
    /// </summary>
    private static Dictionary<ListType, List<PuzzleData>> _cachedPuzzleData = new Dictionary<ListType, List<PuzzleData>>();
    /// <summary>
    /// Remaining seconds per type. Starting at 0 means the first ready frame triggers a refresh.
    /// The timers are static, so leftover time carries over between visits, and only the type on
    /// screen ticks.
    /// </summary>
    private static Dictionary<ListType, float> _timeToRefreshList = new Dictionary<ListType, float>();

    /// <summary>
    /// Static backing lists and the UTC times of their last download. MinValue makes the first
    /// refresh of each type always download.
    /// </summary>
    public static List<PuzzleData> MostDownloadList = new List<PuzzleData>();
    public static DateTime MostDownloadListDate = DateTime.MinValue;
    public static List<PuzzleData> StaffPicksList = new List<PuzzleData>();
    public static DateTime StaffPicksListDate = DateTime.MinValue;
    public static List<PuzzleData> WeeklyList = new List<PuzzleData>();
    public static DateTime WeeklyListDate = DateTime.MinValue;
    public static List<PuzzleData> DailyList = new List<PuzzleData>();
    public static DateTime DailyListDate = DateTime.MinValue;
    public enum SceneState
    {
        Unknown,
        WaitForPuzzleBank,
        RefreshList,
        Idle
    }
    private SceneState _sceneState = SceneState.Unknown;
    /// <summary>
    /// Stops RefreshList from starting a second request while one is running. It is cleared by the
    /// download callback or when no download is needed.
    /// </summary>
    private bool _downloadingList = false;
    /// <summary>
    /// A hand-off slot: whatever is placed here is rendered once by the next Update, which then
    /// nulls it.
    /// </summary>
    private List<PuzzleData> _listToPopulate = null;

    /// <summary>
    /// Static, so Open(t) can set it before the scene loads and Start reads it afterwards.
    /// </summary>
    public static ListType listType = ListType.MostDownloads;
    public static string SceneName = "MostDownloadLevels";

    public static void Open(ListType t)
    {
        listType = t;
        Open();
    }

    public static void Open()
    {
        LevelLoader.LoadLevel(SceneName);
    }

    #region Messages
    /// <summary>
    /// Adds a zero timer only for missing types, so timers from an earlier visit keep their
    /// remaining time.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < (int)ListType.Max; i++)
        {
            if (!_timeToRefreshList.ContainsKey((ListType)i))
            {
                _timeToRefreshList.Add((ListType)i, 0.0f);
            }
        }
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady(null, "SceneCommon");
    }

    void Start()
    {
        SceneManager.Initialize();

        // Setup headers
        UpdateMetadata();

        // TryGetValue leaves _listToPopulate null when nothing is cached, so the panel stays
        // untouched until data arrives.
        _cachedPuzzleData.TryGetValue(listType, out _listToPopulate);

        // show data
        switch (listType)
        {
            // Opening a new-levels list also resets the unseen online level count to 0 and
            // rewrites the shared live tile settings.
            case ListType.Daily:
            case ListType.Weekly:
                titleNewLevels.gameObject.SetActive(true);
                
                // Update Live Tile
                var liveTileParams = new CycleTileData
                {
                    Count = 0,
                    SmallBackgroundImage = new Uri("Assets/Tiles/FlipCycleTileSmall.png", UriKind.Relative),
                    Title = "Skate Quest",
                    CycleImages = new List<Uri> {
                        new Uri("Assets/Tiles/FlipCycleTileLarge.png", UriKind.Relative)
                    }
                };

                // Joins the cycle images' original strings with commas, so two images give
                // "a.png,b.png". With the single image here, no comma is added.
                string imageList = string.Empty;
                foreach (var img in liveTileParams.CycleImages)
                {
                    if (string.IsNullOrEmpty(imageList))
                    {
                        imageList += img.OriginalString;
                    }
                    else imageList += "," + img.OriginalString;
                }

                Dictionary<string, object> settingParams = new Dictionary<string, object>();
                settingParams[PuzzleBank.UnseenOnlineLevelCountSettingKey] = 0;
                settingParams[PuzzleBank.LiveTileImagesSettingKey] = imageList;

                Utility.WriteSettings(settingParams);
                PuzzleBank.UpdateCommonLiveTile(string.Empty);
                break;
            case ListType.MostDownloads:
                titlePopularLevels.gameObject.SetActive(true);
                break;
            case ListType.StaffPicks:
                titleStaffPicks.gameObject.SetActive(true);
                break;
            default:
                titleNewLevels.gameObject.SetActive(true);
                break;
        }
        
        // Close progress
        ProgressIndicator.Hide();
    }

    void Update()
    {
        // While the bank isn't ready, the rest of Update is skipped, so the refresh timer doesn't
        // tick.
        if (!PuzzleBank.SharedInstance.IsReady)
        {
            GoToState(SceneState.WaitForPuzzleBank);
            return;
        }
        else if (_sceneState == SceneState.Unknown ||
            _sceneState == SceneState.WaitForPuzzleBank)
        {
            // Moving to Idle from the waiting state hides the connecting indicator.
            GoToState(SceneState.Idle);
        }

        // Check time to refresh
        _timeToRefreshList[listType] -= Time.deltaTime;
        // RefreshList resets the timer unless a download is already running. In that case, this
        // branch runs again every frame until the callback resets it.
        if (_timeToRefreshList[listType] <= 0)
        {
            GoToState(SceneState.RefreshList);
            RefreshList();

        }

        if (_listToPopulate != null)
        {
            // The slot is copied and cleared before PopulateList, so each list is built once and
            // anything set during the build waits for the next frame.
            var listToPopulate = _listToPopulate;
            _listToPopulate = null;

            // Update Most Downloaded puzzle bank
            PopulateList(listToPopulate);
        }
    }
    #endregion

    /// <summary>
    /// Does nothing when the state is unchanged, so calls made every frame don't re-show the
    /// indicator. Leaving WaitForPuzzleBank hides the indicator before the new state's own action
    /// runs.
    /// </summary>
    private void GoToState(SceneState state)
    {
        if (_sceneState != state)
        {
            switch (_sceneState)
            {
                case SceneState.WaitForPuzzleBank:
                    {
                        ProgressIndicator.Hide();
                    }
                    break;
            }
            _sceneState = state;
            switch (_sceneState)
            {
                case SceneState.WaitForPuzzleBank:
                    {
                        ProgressIndicator.Show("Connecting to puzzle bank...");
                    }
                    break;
                case SceneState.Idle:
                    {
                        ProgressIndicator.Hide();
                    }
                    break;
                case SceneState.RefreshList:
                    {
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Each handled type gets its own text and its own key for the panel's remembered focus index,
    /// applied at once by UpdateSavedSelectedIndex. A type matching no case keeps the inspector
    /// values.
    /// </summary>
    private void UpdateMetadata()
    {
        switch (listType)
        {
            case ListType.Daily:
                titleFormat = "Today {0} most recent levels.";
                titleNoRecordFormat = "Sorry, there's no new level.";
                mainPanel.lastFocusedItemIndexKey = "OnlineDailyLevelListIndex";
                mainPanel.UpdateSavedSelectedIndex();
                break;
            case ListType.Weekly:
                titleFormat = "Today {0} most recent levels.";
                titleNoRecordFormat = "Sorry, there's no new level.";
                mainPanel.lastFocusedItemIndexKey = "OnlineWeeklyLevelListIndex";
                mainPanel.UpdateSavedSelectedIndex();
                break;
            case ListType.StaffPicks:
                titleFormat = "Our staffs really like this {0} level.";
                titleNoRecordFormat = "Sorry, there's no new staff picks.";
                mainPanel.lastFocusedItemIndexKey = "OnlineStaffPickLevelListIndex";
                mainPanel.UpdateSavedSelectedIndex();
                break;
            case ListType.MostDownloads:
                titleFormat = "{0} most downloaded levels.";
                titleNoRecordFormat = "Sorry, there's no new level.";
                mainPanel.lastFocusedItemIndexKey = "OnlineMostDownloadLevelListIndex";
                mainPanel.UpdateSavedSelectedIndex();
                break;
        }

        if (subtitleText != null)
        {
            subtitleText.Text = "Looking for new levels...";
        }
    }


    /// <summary>
    /// The timer is reset before the helper runs, so even a skipped download waits a full interval.
    /// Each case passes its API name, start 0, a page size (50, 50, 10 or 20) and a callback that
    /// stamps the matching date.
    /// </summary>
    private void RefreshList()
    {
        if (_downloadingList)
        {
            return;
        }
        _downloadingList = true;

        _timeToRefreshList[listType] = downloadDataInterval;
        switch (listType)
        {
            case ListType.Daily:
                RefreshListHelper(DailyListDate, DailyList, "dailypuzzles", 0, 50, delegate(DateTime newTime)
                {
                    DailyListDate = DateTime.UtcNow;
                });
                break;
            case ListType.Weekly:
                RefreshListHelper(WeeklyListDate, WeeklyList, "weeklypuzzles", 0, 50, delegate(DateTime newTime)
                {
                    WeeklyListDate = DateTime.UtcNow;
                });
                WeeklyListDate = DateTime.UtcNow;
                break;
            case ListType.StaffPicks:
                RefreshListHelper(StaffPicksListDate, StaffPicksList, "staffpickpuzzles", 0, 10, delegate(DateTime newTime)
                {
                    StaffPicksListDate = DateTime.UtcNow;
                });
                break;
            case ListType.MostDownloads:
                // download most download puzzle
                RefreshListHelper(MostDownloadListDate, MostDownloadList, "mostdownloadpuzzlesv2", 0, 20
                    , delegate(DateTime newTime)
                    {
                        MostDownloadListDate = DateTime.UtcNow;
                    }
                );

                break;
        }
    }

    /// <summary>
    /// The current contents of list are published first, so cached data shows at once while a
    /// download may follow.
    /// </summary>
    private void RefreshListHelper(DateTime updatedDate, List<PuzzleData> list, string apiName, int start, int count,
        Action<DateTime> updateTime)
    {
        // If we have a reference then use it as current data.
        if (list != null)
        {
            _listToPopulate = list;
        }

        // Three-minute freshness check: a list stamped 2 minutes ago is only re-shown, while one
        // stamped 4 minutes ago is downloaded again.
        if (updatedDate.AddMinutes(3) < DateTime.UtcNow)
        {
            ShowProgressUI();

            PuzzleBank puzzleBank = PuzzleBank.SharedInstance;
            // The answer belongs to the list asked for, even if another type is shown by then.
            var requestedType = listType;
            puzzleBank.DownloadPuzzles(apiName,
                start, count,
                delegate(ServiceResponse<List<PuzzleData>> result)
                {
                    // Reset again when the answer arrives, so the next automatic refresh comes a
                    // full interval after the response rather than the request.
                    _timeToRefreshList[requestedType] = downloadDataInterval;
                    
                    HideProgressUI();

                    if (result.Status == ServiceResponseStatus.Success)
                    {
                        // An empty success leaves both the list and its date unchanged, so the
                        // next timed refresh downloads again.
                        if (result.Data == null || result.Data.Count == 0)
                        {
                            MessageBoxManager.ShowMessageBox(string.Empty, "No level found.", string.Empty, string.Empty);
                        }
                        else
                        {
                            // Cleared and refilled in place, so the static field keeps the same
                            // list instance.
                            list.Clear();
                            list.AddRange(result.Data);
                            updateTime(DateTime.UtcNow);
                        }
                    }
                    else
                    {
                        MessageBoxManager.ShowMessageBox("Cannot fetch levels", "We cannot reach our server.", "Please try again later.", "[" + result.Status.ToString() + "]");
                        Debug.Log(string.Format("No data returned. Error:{0}", result.Error));
                    }

                    // Runs on success and failure alike. The panel is rebuilt from whatever the
                    // list now holds, and the cache entry for requestedType points at the static
                    // list.
                    _listToPopulate = list;
                    _cachedPuzzleData[requestedType] = _listToPopulate;
                    _downloadingList = false;
                    GoToState(SceneState.Idle);

                });
        }
        else
        {
            // No download is needed, so only the busy flag is cleared; the list published above is
            // still rendered.
            _downloadingList = false;
        }
    }


    private void NavigateBack(object param)
    {
        LevelLoader.LoadLevel("PackMenu");
    }

    /// <summary>
    /// Always clears the panel first. A null list hides the panel under a fixed title. Any non-null
    /// list, even an empty one, shows the panel with one itemTemplate copy per puzzle, ranked from
    /// 1 in list order.
    /// </summary>
    private void PopulateList(List<PuzzleData> puzzleList)
    {
        // Destroy current list
        mainPanel.ClearAll();

        string title;
        if (puzzleList != null)
        {
            // Update title
            if (puzzleList.Count > 0)
            {
                // For example, 20 puzzles with the most-downloads format give "20 most downloaded
                // levels.".
                title = string.Format(titleFormat, puzzleList.Count);
            }
            else
            {
                title = titleNoRecordFormat;
            }    
            mainPanel.gameObject.SetActive(true);

            // Create new map-puzzle lists
            var newList = new List<Transform>();

            int rank = 1;
            foreach (PuzzleData p in puzzleList)
            {
                GameObject go = Instantiate(itemTemplate);

                // Move the widget off screen before calling Start()
                go.transform.position = new Vector3(20, go.transform.position.y, go.transform.position.z);
                OnlineLevelButton puzzleButton = go.GetComponent<OnlineLevelButton>();
                puzzleButton.dataContext = p;
                // The post-increment gives the first puzzle rank 1 and the next one rank 2.
                puzzleButton.Rank = rank++;

                newList.Add(go.transform);
            }

            // Insert new list into the panel
            mainPanel.SetItemList(newList);
        }
        else
        {
            title = "Most downloaded level.";
            mainPanel.gameObject.SetActive(false);
        }

        if (subtitleText != null)
        {
            subtitleText.Text = title;
        }
    }

    private void ShowProgressUI()
    {
        ProgressIndicator.Show("Downloading...");
    }

    private void HideProgressUI()
    {
        ProgressIndicator.Hide();
    }

    private System.Collections.IEnumerator HideProgressUICoRo(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        ProgressIndicator.Hide();
    }

    /// <summary>
    /// User click on refresh list
    /// </summary>
    private void OnRefreshButtonClicked(GUIButton button)
    {
        // Zeroing the timer makes the next Update refresh, though the three-minute check can still
        // skip the download. Clicks during a running download are ignored.
        if (!_downloadingList)
        {
            _timeToRefreshList[listType] = 0.0f;
        }
    }
}
