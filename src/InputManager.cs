using System;
using UnityEngine;

/// <summary>
/// Turns the engine's input into the mini-game's events: a touch (or, without one, a mouse press)
/// at its screen point, and the back button.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static event Action<Vector2> OnMouseDownEvent;
    public static event Action<Vector2> OnTouchDownEvent;
    public static event Action OnBackButtonPressedEvent;

    void Update()
    {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            if (OnTouchDownEvent != null)
            {
                OnTouchDownEvent(Input.GetTouch(0).position);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (OnMouseDownEvent != null)
            {
                OnMouseDownEvent(Input.mousePosition);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonPressedEvent != null)
        {
            OnBackButtonPressedEvent();
        }
    }
}
