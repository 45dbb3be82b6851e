using UnityEngine;

public class Object_Listener : MonoBehaviour 
{
    public delegate void objectclick();

    public objectclick OnObjectOnMouseUpAsButton;
    public objectclick OnObjectOnMouseDown;
    public objectclick OnObjectUnhover;
	
    void OnMouseUpAsButton()
    {
        if (OnObjectOnMouseUpAsButton != null)
        {
            OnObjectOnMouseUpAsButton();
        }
    }

    void OnMouseDown()
    {
        RaiseObjectMouseDown();
    }
    /// <summary>
    /// Hovering runs the same press check as a mouse down, except in the frame a touch lands,
    /// where OnMouseDown runs it.
    /// </summary>
    void OnMouseEnter()
    {
        if (!Input.GetMouseButtonDown(0)) RaiseObjectMouseDown();
    }

    void OnMouseExit()
    {
        if (OnObjectUnhover != null)
        {
            OnObjectUnhover();
        }
    }

    /// <summary>
    /// Release is handled like leaving the object, clearing any hover state.
    /// </summary>
    void OnMouseUp()
    {
        if (OnObjectUnhover != null)
        {
            OnObjectUnhover();
        }
    }

    /// <summary>
    /// Fires the press callback only with exactly one active touch, so with mouse input alone,
    /// where touchCount is 0, it never fires.
    /// </summary>
    void RaiseObjectMouseDown() {
        if (Input.touchCount == 1&&OnObjectOnMouseDown != null)
        {
            OnObjectOnMouseDown();
        }
    }
}
