/*
 * Shows one player statistic as text. Every updateInterval seconds it checks whether the shared
 * statistics object reports a new LastUpdated time. If so, it reads the tracked stat and rewrites
 * the text only when that value differs from the last one shown.
 */
using UnityEngine;
using ValviTix.Bingo.BingoData;

using UnityEngine.UI;

public class StatisticPanelGUI : MonoBehaviour
{
    public Text Text;

    private float _elapsed;
    private float _lastUpdate;
    private int _prevBalance = -1;

    public float updateInterval = 0.3f;
    public PlayerStat statToTrack;

    private BingoPlayerStatistics stats = null;
    private bool alive = true;

    void Awake()
    {
        stats = BingoPlayerStatistics.SharedInstance;
        if (stats == null)
        {
            Debug.LogError("Cannot find BingoPlayerStatistics");
        }
    }

    // Use this for initialization
    void Start()
    {
        // Starting at the full interval makes the first check run on the first frame with any
        // elapsed time; -1 makes the first LastUpdated comparison differ.
        _elapsed = updateInterval;
        _lastUpdate = -1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        _elapsed += Time.deltaTime;

        if (_elapsed > updateInterval)
        {
            // Subtracting instead of zeroing carries over the remainder, so the average interval
            // stays steady.
            _elapsed -= updateInterval;

            if (stats.LastUpdated != _lastUpdate)
            {
                _lastUpdate = stats.LastUpdated;
                UpdateCount();
            }
        }
    }

    void OnDestroy()
    {
        alive = false;
    }

    public void UpdateCount()
    {
        int balance = stats.GetStat(statToTrack);
        if (_prevBalance != balance)
        {
            _prevBalance = balance;
            if (Text != null)
            {
                Text.text = string.Format("{0}", balance);
            }
        }
    }

}
