/*
 * Keeps device and user identifiers in static properties for the whole process, and passes a
 * vibration duration to every handler subscribed to OnVibrate.
 */
using System;
using UnityEngine;

public class UnityWPInterop 
{
    public static string DeviceId { get; set; }
    public static string UserId { get; set; }

    public static void SetDeviceId(string deviceId)
    {
        DeviceId = deviceId;
    }

    public static void SetUserId(string userId)
    {
        UserId = userId;
    }

    public static event Action<float> OnVibrate;

    public static void FireVibrateEvent(float duration)
    {
        // Skips the call when nothing is subscribed.
        if (OnVibrate != null)
            OnVibrate(duration);
    }
}
