using UnityEngine;

/// <summary>
/// Plain data about one drawn ball.
/// </summary>
public class BingoBall : MonoBehaviour {

    public int number;
    public string columnText;
    public bool isDrawn;
    public float timeDrawn;
    public int order;
    // Use this for initialization
    public void Awake () {
    }

    public void Start () {
    }

    // Update is called once per frame
    public void Update () {
	}
}
