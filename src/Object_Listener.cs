using UnityEngine;

public class Object_Listener : MonoBehaviour 
{
    public delegate void objectclick();

    public objectclick OnObjectOnMouseUpAsButton;
    public objectclick OnObjectOnMouseDown;
    public objectclick un_hover;
	
    void OnMouseUpAsButton()
    {
        if (OnObjectOnMouseUpAsButton != null)
        {
            OnObjectOnMouseUpAsButton();
        }
    }

    void OnMouseDown()
    {
        just();
    }
    /// <summary>
    /// Hovering runs the same press check as a mouse down, except in the frame a touch lands,
    /// where OnMouseDown runs it.
    /// </summary>
    void OnMouseEnter()
    {
        if (!Input.GetMouseButtonDown(0)) just();
    }

    void OnMouseExit()
    {
        if (un_hover != null)
        {
            un_hover();
        }
    }

    /// <summary>
    /// Release is handled like leaving the object, clearing any hover state.
    /// </summary>
    void OnMouseUp()
    {
        if (un_hover != null)
        {
            un_hover();
        }
    }

    /// <summary>
    /// Fires the press callback only with exactly one active touch, so with mouse input alone,
    /// where touchCount is 0, it never fires.
    /// </summary>
    void just() {
        if (Input.touchCount == 1&&OnObjectOnMouseDown != null)
        {
            OnObjectOnMouseDown();
        }
    }
}
