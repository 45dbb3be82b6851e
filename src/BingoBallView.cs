/*
 * Displays a drawn ball: its number and title go into text meshes, and an accent material on the
 * outer shell also sets the title's color.
 */
using UnityEngine;

public class BingoBallView : MonoBehaviour {
    public TextMesh textMesh;
    public TextMesh titleTextMesh;
    public GameObject ballOuter;

    private int _number = 0;
    private string _title = "B";

    public string Title
    {
        get { return _title; }
        set
        {
            // Both setters refresh the text only when the value actually changes.
            if (_title != value)
            {
                _title = value;
                UpdateText();
            }
        }
    }

	public int Number
    {
        get { return _number; }
        set
        {
            if (_number != value)
            {
                _number = value;
                UpdateText();
            }
        }
    }

    public Material AccentColor
    {
        get { return ballOuter.GetComponent<Renderer>().material; }
        set
        {
            if (ballOuter.GetComponent<Renderer>().material != value)
            {
                ballOuter.GetComponent<Renderer>().material = value;
                // A null material is still assigned, but the title keeps its previous color.
                if (value != null)
                {
                    titleTextMesh.color = ballOuter.GetComponent<Renderer>().material.color;
                }
            }
        }
    }
    // Use this for initialization
    public void Awake ()
    {
	}

    public void Start()
    {
	}

    // Update is called once per frame
    public void Update()
    {
	}

    /// <summary>
    /// Either text mesh may be unassigned, and each one is updated only when present.
    /// </summary>
    void UpdateText()
    {
        if (textMesh != null)
        {
            textMesh.text = _number.ToString();
        }

        if (titleTextMesh != null)
        {
            titleTextMesh.text = _title;
        }
    }
}
