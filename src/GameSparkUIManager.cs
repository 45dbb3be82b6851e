/*
 * Tracks the GameSparks connection and the signed-in account for the UI. A scene instance polls
 * every 0.3 seconds, toggling three indicator objects for unavailable, signed-in and signed-out
 * states, and asks for account details while authenticated. Static methods wrap registration,
 * login, logout and account changes, and each reports back through an optional callback. On
 * success, login and registration store the user id in PlayerPrefs and force an account-details
 * refresh. CurrentAccountDetails and AccountDetailsLastUpdateTime are shared static state read by
 * other UI scripts.
 */
using UnityEngine;
using GameSparks.Core;
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using System.Diagnostics;


public class GameSparkUIManager : MonoBehaviour {

    public GameObject OnlineIndicator;
    public GameObject OfflineIndicator;
    public GameObject NetworkErrorIndicator;

    public static string GameSparkLastValidUserIdKey = "GS-LAST-USER-ID-KEY";
    public static AccountDetailsResponse CurrentAccountDetails;
    /// <summary>
    /// The most negative float makes the first time difference huge, so the first
    /// UpdateAccountDetails call passes the ten-minute check.
    /// </summary>
    public static float AccountDetailsLastUpdateTime = -float.MaxValue;
    public static string GameSparkAccountDetailTimeStampKey = "GS-ACCOUNT-TS-KEY";
    public static string GameSparkAccountDetailKey = "GS-ACCOUNT-TS-KEY";

    private GameSparksUnity gsUnity;

    void Awake()
    {
        gsUnity = GameSparksUnity.SharedInstance;
    }

    float updateInterval = 0.3f;
    float elapsedTime = 0.3f;

	void Update ()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > updateInterval)
        {
            // Keeps the leftover time so status checks stay on a 0.3 second cadence.
            elapsedTime -= updateInterval;

            UpdateOnlineStatus();
        }
    }

    private void UpdateOnlineStatus()
    {
        if (GS.Available == false)
        {
            SetActiveHelper(NetworkErrorIndicator, true);
            SetActiveHelper(OnlineIndicator, false);
            SetActiveHelper(OfflineIndicator, false);
        }
        else
        {
            SetActiveHelper(NetworkErrorIndicator, false);

            if (GS.Authenticated)
            {
                SetActiveHelper(OnlineIndicator, true);
                SetActiveHelper(OfflineIndicator, false);
                // Called on every tick while authenticated, but UpdateAccountDetails throttles
                // itself to one request per ten minutes unless forced.
                UpdateAccountDetails();
            }
            else
            {
                SetActiveHelper(OnlineIndicator, false);
                SetActiveHelper(OfflineIndicator, true);
            }
        }

    }

    /// <summary>
    /// The null check lets any indicator be left unassigned in the inspector.
    /// </summary>
    void SetActiveHelper(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// The getter returns the stored id only while the service is available and authenticated, and
    /// otherwise returns empty; the setter writes PlayerPrefs regardless of state.
    /// </summary>
    public static string GameSparkUserId
    {
        get
        {
            if (GS.Available == true && GS.Authenticated == true)
            {
                return PlayerPrefs.GetString(GameSparkLastValidUserIdKey);
            }
            else
            {
                return string.Empty;
            }
        }
        set
        {
            PlayerPrefs.SetString(GameSparkLastValidUserIdKey, value);
        }
    }

    public static void UpdateAccountDetails(bool force = false)
    {
        // Time.time counts seconds since startup: with the last update at 0 and Time.time at 601,
        // the check 601 > 600 sends a request.
        if (force == true || ((Time.time - AccountDetailsLastUpdateTime) > 600.0f)) // every 10 minutes
        {
            // Until a response arrives, the details are seeded from JSON stored in PlayerPrefs so
            // the UI has a name; a malformed string leaves them null.
            if (CurrentAccountDetails == null && PlayerPrefs.HasKey(GameSparkAccountDetailKey) == true)
            {
                var cachedResponse = PlayerPrefs.GetString(GameSparkAccountDetailKey);
                try
                {
                    CurrentAccountDetails = JsonConvert.DeserializeObject<AccountDetailsResponse>(cachedResponse);
                }
#pragma warning disable
                catch (JsonSerializationException ex)       // this catch clause is intentionally empty as a defensive measure.
                {
                }
#pragma warning restore
            }
            // Stamped before sending, so a failed or slow request still waits ten minutes before
            // the next unforced attempt.
            AccountDetailsLastUpdateTime = Time.time;
            try
            {
                GameSparks.Api.Requests.AccountDetailsRequest req = new AccountDetailsRequest();
                // The response arrives asynchronously; on errors the previous details are kept.
                req.Send(response =>
                {
                    if (response.HasErrors)
                    {
                    }
                    else
                    {
                        CurrentAccountDetails = response;
                    }
                });

            }
#pragma warning disable
            catch (Exception ex)       // this catch clause is intentionally empty as a defensive measure.
            {
                // let it go. we just cannot have online accounts because no internet
            }
#pragma warning restore
            
        }
    }

    public static void ChangeAccountDetails(string userName, string oldPassword, string newPassword, Action<bool> completeCallback)
    {
        // This is the result reported when the service is unavailable or there is nothing to
        // change; it is false on both paths.
        var succeeded = false;

        if (GS.Available)
        {
            var hasSomethingToChange = false;

            var request = new ChangeUserDetailsRequest();
            if (string.IsNullOrEmpty(userName) == false)
            {
                request = request.SetDisplayName(userName);
                hasSomethingToChange = true;
            }
            // A password change needs both the old and the new password; supplying only one of
            // them changes nothing.
            if (string.IsNullOrEmpty(newPassword) == false && string.IsNullOrEmpty(oldPassword) == false)
            {
                request = request.SetOldPassword(oldPassword).SetNewPassword(newPassword);
                hasSomethingToChange = true;
            }

            if (hasSomethingToChange == true)
            {
                request.Send((response) =>
                {
                    if (completeCallback != null)
                    {
                        // Success means a response without errors, and the error callback reports
                        // false as well.
                        completeCallback(false == response.HasErrors);
                    }
                }, (errorResponse) =>
                {
                    if (completeCallback != null)
                    {
                        completeCallback(false);
                    }
                });
                // Returning here makes the callback fire once, from the request, and not again
                // from the fallthrough below.
                return;
            }
        }

        if (completeCallback != null)
        {
            completeCallback(succeeded);
        }
    }

    public static void Register(string userId, string userName, string password, Action completeCallback)
    {
        if (GS.Available == true)
        {
            if (string.IsNullOrEmpty(userName) == true)
            {
                // The user id is the login name, and it also serves as the display name when none
                // is given.
                userName = userId;       // display name is empty. we will use the userId as user name
            }

            var request =
                new RegistrationRequest()
                    .SetUserName(userId)
                    .SetDisplayName(userName)
                    .SetPassword(password);

            request.Send((response) =>
            {
                if (response.HasErrors == true)
                {
                    UnityEngine.Debug.Log("Didnt Work");
                }
                else
                {
                    // Stores the registered id and forces a details refresh that bypasses the
                    // ten-minute throttle.
                    GameSparkUserId = userId;
                    UnityEngine.Debug.Log("Worked");

                    UpdateAccountDetails(true);
                }

                if (completeCallback != null)
                {
                    // The callback gets no success flag, so callers read GS state afterwards to
                    // decide what happened.
                    completeCallback();
                }

            }, (errorResponse) =>
            {
                if (completeCallback != null)
                {
                    completeCallback();
                }


            });
        }
        else
        {
            if (completeCallback != null)
            {
                completeCallback();
            }

        }
    }

    public static void LogIn(string userId, string password, Action completeCallback)
    {
        if (GS.Available == true)
        {
            var request = new AuthenticationRequest();
            request.SetUserName(userId);
            request.SetPassword(password);

            try
            {
                request.Send((response) =>
                {
                    if (response.HasErrors == true)
                    {
                        UnityEngine.Debug.Log("Didnt Work");
                    }
                    else
                    {
                        GameSparkUserId = userId;
                        UnityEngine.Debug.Log("Worked");

                        UpdateAccountDetails(true);
                    }

                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                }, (errorResponse) =>
                {
                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                });
            }
#pragma warning disable
            catch (Exception ex)       // this catch clause is intentionally empty as a defensive measure.
            {
                // If Send throws, the callback still runs so the caller is not left waiting.
                if (completeCallback != null)
                {
                    completeCallback();
                }
            }
#pragma warning restore
        }
        else
        {
            if (completeCallback != null)
            {
                completeCallback();
            }
        }

    }

    public static void LogOut(Action completeCallback)
    {
        // Resets the GameSparks connection before the local account state is cleared.
        GS.Reset();

        // The forced call restamps the update time; the cached details and the stored user id are
        // then cleared.
        UpdateAccountDetails(true);
        CurrentAccountDetails = null;
        GameSparkUserId = string.Empty;

        if (completeCallback != null)
        {
            completeCallback();
        }
    }
}
