using UnityEngine;

/// <summary>
/// Base of the legacy GUI controls. Awake, Start and Update call the OnAwake, OnStart and OnUpdate
/// hooks; a control checked in with GUIInputManager is offered the object each touch hits.
/// </summary>
public class GUIControl : MonoBehaviour
{
    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    /// <summary>
    /// Returns true when the control has consumed the touch on that object.
    /// </summary>
    protected virtual bool OnReceiveInput(Transform hit)
    {
        return false;
    }

    internal bool ReceiveInput(Transform hit)
    {
        return OnReceiveInput(hit);
    }
}
