/*
 * Wraps one WWW request in a component that polls it every frame. GET or POST stores the request
 * and resets the clock. Update waits until the request is done or the time-out has passed, then
 * raises OnCompleted once with COMPLETED or TIMEOUT. With disposeWhenCompleted, the handlers are
 * dropped and the component is destroyed right after that event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One web request (GET or POST with headers and a time-out). OnCompleted is raised on the main
/// thread with the response, or with State TIMEOUT when no answer came in time.
/// </summary>
public class WebServiceProxy : MonoBehaviour, IDisposable
{
    public event Action<object, WebServiceProxyResponseArgs> OnCompleted;

    public Action Execute { get; set; }

    private WWW request;
    private float timeout;
    private float elapsed;
    private bool disposeWhenCompleted;

    public void GET(string url, int timeout, bool disposeWhenCompleted)
    {
        GET(url, null, timeout, disposeWhenCompleted);
    }

    public void GET(string url, Dictionary<string, string> headers, float timeout, bool disposeWhenCompleted)
    {
        Send(new WWW(url, null, headers), timeout, disposeWhenCompleted);
    }

    public void POST(string url, string body, Dictionary<string, string> headers, float timeout, bool disposeWhenCompleted)
    {
        // A null body is sent as empty bytes; any non-null data makes WWW send a POST, while GET
        // passes null.
        Send(new WWW(url, Encoding.UTF8.GetBytes(body ?? string.Empty), headers), timeout, disposeWhenCompleted);
    }

    private void Send(WWW www, float timeout, bool disposeWhenCompleted)
    {
        request = www;
        this.timeout = timeout;
        this.disposeWhenCompleted = disposeWhenCompleted;
        elapsed = 0f;
    }

    void Update()
    {
        if (request == null)
        {
            return;
        }
        // Unscaled time keeps the time-out running while Time.timeScale is 0.
        elapsed += Time.unscaledDeltaTime;
        EnumWebServiceProxyState state;
        // Done is checked first, so a request that finishes in the frame its limit passes counts
        // as completed. With a time-out of 10, a request still pending at 10.02 seconds gives
        // TIMEOUT.
        if (request.isDone)
        {
            state = EnumWebServiceProxyState.COMPLETED;
        }
        else if (elapsed > timeout)
        {
            state = EnumWebServiceProxyState.TIMEOUT;
        }
        else
        {
            return;
        }

        var args = new WebServiceProxyResponseArgs(request, state);
        // Cleared before the event so this request is reported only once; a handler may start a
        // new one on this proxy.
        request = null;
        if (OnCompleted != null)
        {
            OnCompleted(this, args);
        }
        if (disposeWhenCompleted)
        {
            Dispose();
            Destroy(this);
        }
    }

    public void Dispose()
    {
        request = null;
        OnCompleted = null;
        Execute = null;
    }
}

public class WebServiceProxyResponseArgs : EventArgs
{
    public WebServiceProxyResponseArgs(WWW response, EnumWebServiceProxyState state)
    {
        Response = response;
        State = state;
    }

    public WWW Response { get; private set; }

    public EnumWebServiceProxyState State { get; private set; }
}

public enum EnumWebServiceProxyState
{
    COMPLETED,
    TIMEOUT
}
