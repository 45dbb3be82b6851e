/*
 * Fits a camera's view to a chosen aspect ratio, in edit mode and play mode. Each frame Update
 * compares the screen size with the size AdjustAspectRatio last recorded. On a change, or on a
 * one-shot useCurrent request, it resets the field of view and letterboxes or pillarboxes the
 * viewport rect. If the camera's aspect then comes out wider than the screen's, it restores a full
 * rect and widens the vertical field of view so the frustum width is kept.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CameraAspectRatioSettings : MonoBehaviour
{
    public bool useCurrent;
    public bool enabled;
    public float desiredWidth = 16;
    public float desiredHeight = 9;
    public float desiredFieldOfView = 45;

    public Camera Camera;
    public float scaledFOV;
    public float cameraAspect;
    public float frustumHeight;
    public float frustumWidth;
    public float scale;

    public bool controlFOV;

    /// <summary>
    /// -1 never matches a real screen size, so the first Update always recalculates.
    /// </summary>
    private int _screenX = -1;
    private int _screenY = -1;

    // Use this for initialization
    void Start()
    {
        if (Camera == null)
        {
            Camera = gameObject.GetComponentInChildren<Camera>();
        }

        if (Camera == null)
        {
            Camera = Camera.main;
        }
    }

    void Update()
    {
        enabled = (_screenX != Screen.width) || (_screenY != Screen.height);
        if (useCurrent)
        {
            // The flag clears itself, the current screen size becomes the target ratio and a
            // recalculation is forced.
            useCurrent = false;
            desiredWidth = Screen.width;
            desiredHeight = Screen.height;
            enabled = true;
        }

        if (enabled)
        {
            enabled = false;
            // This resets to the desired FOV first, so each pass starts from the base value rather
            // than the previous result. With no camera there is nothing to reset.
            if (Camera != null) Camera.fieldOfView = desiredFieldOfView;

            AdjustAspectRatio();

            if (Camera != null)
            {
                cameraAspect = Camera.aspect;

                // This is the view height at distance -z. For example, FOV 45 at z = -10 gives 2 *
                // 10 * tan 22.5° ≈ 8.28.
                frustumHeight = 2.0f * -Camera.transform.position.z * Mathf.Tan(Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                frustumWidth = frustumHeight * Camera.aspect;

                float nativeAspect = (float)Screen.width / Screen.height;
                if (cameraAspect > nativeAspect)
                {
                    // This is the height the screen's aspect needs to show the same width. With a
                    // 16:9 width of 14.73 on a 4:3 screen, 14.73 / 1.333 ≈ 11.05, which gives a
                    // FOV of about 57.8°.
                    float adjusted = frustumWidth / nativeAspect;
                    Camera.fieldOfView = FOVForHeightAtDistance(adjusted, -Camera.transform.position.z);
                    Camera.rect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    Camera.fieldOfView = desiredFieldOfView;
                }
            }
        }
    }

    private float FOVForHeightAtDistance(float height, float distance)
    {
        return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
    }

    private void AdjustAspectRatio()
    {
        _screenX = Screen.width;
        _screenY = Screen.height;

        if (Camera != null)
        {
            float targetaspect = desiredWidth / desiredHeight;
            float windowaspect = (float)Screen.width / Screen.height;
            // Below 1 the window is narrower than the target. For example, 4:3 against 16:9 gives
            // 1.333 / 1.778 = 0.75, so the band is 0.75 high and starts at y = 0.125.
            float scaleheight = windowaspect / targetaspect;

            scale = scaleheight;
            scaledFOV = desiredFieldOfView / scale * 0.75f;


            // if scaled height is less than current height, add letterbox
            if (scaleheight < 1.0f)
            {
                Rect rect = Camera.rect;

                rect.width = 1.0f;
                rect.height = scaleheight;
                rect.x = 0;
                rect.y = (1.0f - scaleheight) / 2.0f;

                Camera.rect = rect;
            }
            else // add pillarbox
            {
                float scalewidth = 1.0f / scaleheight;

                Rect rect = Camera.rect;

                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;

                Camera.rect = rect;
            }
        }
    }
}
