/*
 * Keeps a key's TextMesh label in sync with its letter field, including in edit mode. Update
 * compares letter with the last applied value and rewrites the text when it changes or ForceUpdate
 * is set. When it rewrites, it resets the label's local x to zero. If no mesh is found, it
 * searches the children again on later changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class KeyboardKey : MonoBehaviour
{
    public string letter = "A";
    public TextMesh keyTextMesh;
    public bool ForceUpdate;

    private string _letter = string.Empty;

	// Use this for initialization
	void Start ()
	{
        keyTextMesh = GetComponentInChildren<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (_letter != letter || ForceUpdate)
        {
            this.ForceUpdate = false;
            _letter = letter;

            if (keyTextMesh != null)
            {
                keyTextMesh.text = letter;
                keyTextMesh.transform.localPosition = new Vector3(0, keyTextMesh.transform.localPosition.y, keyTextMesh.transform.localPosition.z);
            }
            else
            {
                // try this.
                keyTextMesh = GetComponentInChildren<TextMesh>();
            }
        }
    }
}
