// Stand-in for the EasyTouch plug-in (no touch panel here): its static touch events, raised by the engine
// stand-in's touch command as a tap (touch start, then touch up) on the touched object.
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;
    public Vector2 position;
    public Vector2 deltaPosition;
    internal Vector3 worldPoint;

    /// <summary>The touched world point at that depth from the camera.</summary>
    public Vector3 GetTouchToWordlPointUsingPickCamera(float z)
    {
        return new Vector3(worldPoint.x, worldPoint.y, z);
    }
}

public static class EasyTouch
{
    public delegate void TouchHandler(Gesture gesture);

    public static event TouchHandler On_TouchStart;
    public static event TouchHandler On_TouchUp;
    public static event TouchHandler On_DragStart;
    public static event TouchHandler On_Drag;
    public static event TouchHandler On_DragEnd;

    static EasyTouch()
    {
        UnityEngine.Player.Touched += (go, world, screen) =>
        {
            var gesture = new Gesture { pickObject = go, position = screen, worldPoint = world };
            On_TouchStart?.Invoke(gesture);
            On_TouchUp?.Invoke(gesture);
        };
    }
}
