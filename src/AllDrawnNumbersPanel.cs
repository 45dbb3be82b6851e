/*
 * Shows every number drawn this round as a ball in a grid. The panel slides in and out through
 * FollowCamera.AnimateOrigin, moving between VisibleOrigin and HiddenOrigin over 0.3 seconds. A
 * ball object is made once per number, and Clear only deactivates it, so a later AddNumber of the
 * same number reactivates the existing ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllDrawnNumbersPanel : MonoBehaviour
{
    public GameObject Container;
    public GameObject BallPrefab;
    public FollowCamera _followCam;

    public Vector2 VisibleOrigin;
    public Vector2 HiddenOrigin;

    public float BallLocalScale = 1.1f;

    private Dictionary<int, GameObject> allNumbers = new Dictionary<int, GameObject>();

    void Start()
    {
        // Replaces any FollowCamera assigned in the inspector with the one on this object.
        _followCam = GetComponent<FollowCamera>();
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
    }

    void EasyTouch_On_TouchStart(Gesture gesture)
    {
        // Touching the panel itself asks the current game controller to hide it.
        if (gesture.pickObject == this.gameObject)
        {
            BingoGameManager.CurrentBingoGameController.HideAllDrawnNumbersPanel();
        }
    }

    public void Show()
    {
        _followCam.AnimateOrigin(VisibleOrigin, 0.3f);
    }

    public void Hide()
    {
        _followCam.AnimateOrigin(HiddenOrigin, 0.3f);
    }

    public void AddNumber(int number)
    {
        GameObject textGO;
        if (allNumbers.TryGetValue(number, out textGO) == false)
        {
            textGO = Instantiate(BallPrefab);
            allNumbers.Add(number, textGO);

            var ball = textGO.GetComponent<UIBall>();
            ball.number = number;

            textGO.transform.parent = Container.transform;
            textGO.transform.localScale = new Vector3(BallLocalScale, BallLocalScale, 1f);
            // Fifteen numbers per column; for example, number 17 lands at column 1, row -2.
            textGO.transform.localPosition = new Vector3((number / 15), -(number % 15), 0f);
        }

        textGO.SetActive(true);
    }

    public void Clear()
    {
        foreach (GameObject textGO in allNumbers.Values)
        {
            textGO.SetActive(false);
        }
    }
}
