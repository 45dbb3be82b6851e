/*
 * Each LateUpdate moves the object to a viewport point of Camera.main and keeps its own z.
 * AnimateOrigin sets a start and an end point, and LateUpdate steps dockOrigin between them until
 * the elapsed time reaches the duration.
 */
using UnityEngine;

public enum ScreenDocking
{
    TopCenter,
    MiddleCenter,
    BottomCenter
}

/// <summary>
/// Keeps a UI panel at a viewport point of the main camera (dockOrigin, 0..1 each way) and slides it
/// to another point when asked.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public ScreenDocking dock = ScreenDocking.MiddleCenter;
    public Vector2 dockOrigin = new Vector2(0.5f, 0.5f);

    private Vector2 animateFrom;
    private Vector2 animateTo;
    private float animationTime;
    private float animationElapsed;

    public void AnimateOrigin(Vector2 to, float time)
    {
        AnimateOrigin(dockOrigin, to, time);
    }

    public void AnimateOrigin(Vector2 from, Vector2 to, float time)
    {
        animateFrom = from;
        animateTo = to;
        animationTime = time;
        animationElapsed = 0f;
        // A duration of zero or less jumps straight to the end point, and LateUpdate then skips
        // the lerp.
        dockOrigin = time > 0f ? from : to;
    }

    void LateUpdate()
    {
        if (animationElapsed < animationTime)
        {
            animationElapsed += Time.deltaTime;
            // With a duration of 0.5 and frames of 0.2 s, t runs 0.4, 0.8, 1.2; Lerp clamps t, so
            // the last frame lands on animateTo.
            dockOrigin = Vector3.Lerp(animateFrom, animateTo, animationElapsed / animationTime);
        }

        var cam = Camera.main;
        if (cam != null)
        {
            // Viewport (0.5, 0.5) on an 800x600 screen becomes pixel (400, 300).
            var point = cam.ScreenToWorldPoint(new Vector3(dockOrigin.x * Screen.width, dockOrigin.y * Screen.height, 0));
            transform.position = new Vector3(point.x, point.y, transform.position.z);
        }
    }
}
