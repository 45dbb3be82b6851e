/*
 * Adds link, status text and screenshot settings to a GUIButton, without logic.
 */
using UnityEngine;

public class TwitterButton : GUIButton
{
    public string link = string.Empty;
    public string statusText;
    public bool postScreenShot = false;
    public GameObject screenShotRoot = null;
}
