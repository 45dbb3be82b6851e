// Stand-in for the phone's platform services, which the host app hands to BradaVik.Utility on the phone.
using System;
using System.Collections.Generic;
using BradaVik;
using UnityEngine;

/// <summary>
/// Mail and web open through Application.OpenURL, settings are kept in memory for the run; this machine
/// has no NFC radio and no system music player.
/// </summary>
public class PlatformHelper : IPlatformHelper
{
    private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

    public bool SendMail(string subject, string recipients, string body)
    {
        Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", recipients, Uri.EscapeDataString(subject), Uri.EscapeDataString(body)));
        return true;
    }

    public bool LaunchWeb(string url)
    {
        Application.OpenURL(url);
        return true;
    }

    public bool Vibrate(float duration)
    {
        Debug.Log(string.Format("Vibrate: {0} s", duration));
        return true;
    }

    public bool WriteSettings(Dictionary<string, object> values)
    {
        foreach (var pair in values)
        {
            settings[pair.Key] = pair.Value;
        }
        return true;
    }

    public Dictionary<string, object> ReadSettings(List<string> keys)
    {
        var result = new Dictionary<string, object>();
        foreach (var key in keys)
        {
            if (settings.ContainsKey(key))
            {
                result[key] = settings[key];
            }
        }
        return result;
    }

    public bool IsSystemBackgroundMusicPlaying
    {
        get { return false; }
    }

    public void PauseSystemBackgroundMusic()
    {
    }

    public bool IsNFCSupported()
    {
        return false;
    }

    public void StopSendingMessage()
    {
    }

    public void StopReceivingMessage()
    {
    }

    public bool SendMessageViaNFC(string messageType, string content, float timeout, Action<NFCComminicationResult, object> completedCallback)
    {
        return false;
    }
}
