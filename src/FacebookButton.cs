/*
 * Adds inspector fields to a GUIButton: a screenshot flag with its root object, string fields that
 * all default to empty, and a default-command-handler flag. It has no logic of its own.
 */
using UnityEngine;

public class FacebookButton : GUIButton {
  public bool postScreenShot = false;
  public GameObject screenShotRoot = null;

  public string toId = string.Empty;
  public string link = string.Empty;
  public string linkName = string.Empty;
  public string linkCaption = string.Empty;
  public string linkDescription = string.Empty;
  public string picture = string.Empty;
  public string actionName = string.Empty;
  public string actionLink = string.Empty;
  public string reference = string.Empty;
  public bool useDefaultCommandHandler = true;
}
