/*
 * Positions a renderer-bearing object against the main camera's visible area whenever it is
 * enabled. setPos converts the screen corners to world space, then places the object so its bounds
 * touch the chosen edge or corner. That placement is inset by offsetX and offsetY, given as
 * fractions of the visible width and height. inBetween places the pivot at fractions of
 * screenWidth and screenHeight and sets the scale; fullScreen centres a sprite and scales it to
 * the view. Awake picks offsetX from the aspect ratio for an object named Text, and some named
 * objects get a fixed z.
 */
using System;
using UnityEngine;

public class setInScreen : MonoBehaviour
{
    public orientation myOrientation;
    public float posFromLeft;
    public float posFromBottom;
    public float scaleX;
    public float scaleY;
    public float screenWidth;
    public float screenHeight;
    public float offsetX;
    public float offsetY;

    /// <summary>
    /// World-space corners of the camera view with z flattened to 0, recomputed on each setPos
    /// call.
    /// </summary>
    Vector3 screenMin;
    Vector3 screenMax;
    /// <summary>
    /// Width over height rounded to two decimals, so it can be compared with exact literals.
    /// </summary>
    float aspectRatio;

    public enum orientation
    {
        left,
        right,
        top,
        bottom,
        leftTop,
        leftBottom,
        rightTop,
        rightBottom,
        center,
        inBetween,
        fullScreen
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the aspect-based offsetX is already set when setPos
    /// first runs.
    /// </summary>
    void Awake()
    {
        // Example: 1920x1080 gives 1.777..., which rounds to 1.78, so offsetX becomes 0.34.
        // 1024x768 gives 1.33, which matches no case, so offsetX falls through to 0.30.
        aspectRatio = (float)Screen.width / Screen.height;
        aspectRatio = (float)Math.Round(aspectRatio, 2);
        // Only an object named exactly Text gets an aspect-based offset; all others keep their
        // inspector value.
        if (gameObject.name == "Text")
        {
            if (aspectRatio == 1.78f || aspectRatio == 1.77f)
            {
                offsetX = 0.34f;
            }
            else
            {
                // Covers 16:10 (1.6) and 5:3 (1.67) screens, among others.
                if (aspectRatio == 1.6f || aspectRatio == 1.66f || aspectRatio == 1.67f)
                {
                    offsetX = 0.33f;
                }
                else
                {
                    if (aspectRatio == 1.5f)
                    {
                        offsetX = 0.31f;
                    }
                    else
                    {
                        offsetX = 0.30f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs again on every re-enable, so the position follows the current screen size.
    /// </summary>
    void OnEnable()
    {
        setPos();
    }

    public void setPos()
    {
        // Half extents come from the world-space bounds, so they include the object's scale and
        // rotation.
        float halfWidth = transform.GetComponent<Renderer>().bounds.center.x - transform.GetComponent<Renderer>().bounds.min.x;
        float halfHeight = transform.GetComponent<Renderer>().bounds.center.y - transform.GetComponent<Renderer>().bounds.min.y;

        // For an orthographic camera, these corners span exactly the visible rectangle.
        screenMin = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        screenMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        screenMin = new Vector3(screenMin.x, screenMin.y, 0);
        screenMax = new Vector3(screenMax.x, screenMax.y, 0);

        // Example: with a view 10 units wide and offsetX 0.34, the object is inset 3.4 units from
        // the edge.
        float offsetXWorld = offsetX * (screenMax.x - screenMin.x);
        float offsetYWorld = offsetY * (screenMax.y - screenMin.y);

        if (myOrientation == orientation.center)
        {
            // center ignores the bounds and offsets and places the object at the world origin.
            transform.position = Vector3.zero;
        }
        else
        {
            if (myOrientation == orientation.left)
            {
                // Adding halfWidth puts the left bound, not the pivot, on the screen edge; y stays
                // at 0.
                transform.position = new Vector3(screenMin.x + halfWidth + offsetXWorld, 0, 0);
            }
            else
            {
                if (myOrientation == orientation.right)
                {
                    transform.position = new Vector3(screenMax.x - halfWidth - offsetXWorld, 0, 0);
                }
                else
                {
                    if (myOrientation == orientation.top)
                    {
                        transform.position = new Vector3(0, screenMax.y - halfHeight - offsetYWorld, 0);
                    }
                    else
                    {
                        if (myOrientation == orientation.bottom)
                        {
                            transform.position = new Vector3(0, screenMin.y + halfHeight + offsetYWorld, 0);
                        }
                        else
                        {
                            if (myOrientation == orientation.leftTop)
                            {
                                transform.position = new Vector3(screenMin.x + halfWidth + offsetXWorld, screenMax.y - halfHeight - offsetYWorld, 0);
                            }
                            else
                            {
                                if (myOrientation == orientation.leftBottom)
                                {
                                    transform.position = new Vector3(screenMin.x + halfWidth + offsetXWorld, screenMin.y + halfHeight + offsetYWorld, 0);

                                    // These name checks give specific objects a lower z than the 0
                                    // used everywhere else.
                                    if (gameObject.name == "Back")
                                    {
                                        transform.position = new Vector3(transform.position.x, transform.position.y, -1);
                                    }
                                }
                                else
                                {
                                    if (myOrientation == orientation.rightTop)
                                    {
                                        transform.position = new Vector3(screenMax.x - halfWidth - offsetXWorld, screenMax.y - halfHeight - offsetYWorld, 0);
                                    }
                                    else
                                    {
                                        if (myOrientation == orientation.rightBottom)
                                        {
                                            transform.position = new Vector3(screenMax.x - halfWidth - offsetXWorld, screenMin.y + halfHeight + offsetYWorld, 0);

                                            if (gameObject.name == "msg")
                                            {
                                                transform.position = new Vector3(transform.position.x, transform.position.y, -1);
                                            }

                                            // Title and Text go to -2, one step beyond msg at -1.
                                            if (gameObject.name == "Title" || gameObject.name == "Text")
                                            {
                                                transform.position = new Vector3(transform.position.x, transform.position.y, -2);
                                            }
                                        }
                                        else
                                        {
                                            if (myOrientation == orientation.inBetween)
                                            {
                                                // Unlike the edge cases, this uses the screenWidth
                                                // and screenHeight fields rather than the measured
                                                // view size, and places the pivot rather than a
                                                // bound.
                                                transform.position = new Vector3(screenMin.x + screenWidth * posFromLeft, screenMin.y + screenHeight * posFromBottom, 0);
                                                // Only this case and fullScreen change the scale.
                                                transform.localScale = new Vector3(scaleX, scaleY, 1);
                                            }
                                            else
                                            {
                                                if (myOrientation == orientation.fullScreen)
                                                {
                                                    transform.position = new Vector3(0, 0, 0);

                                                    // Example: orthographicSize 5 gives 1000, so a
                                                    // texture 500 pixels high scales y by 2.
                                                    float adjustScaley = ((Camera.main.orthographicSize * 200) / GetComponent<SpriteRenderer>().sprite.texture.height);
                                                    // Multiplies the same term by the screen aspect
                                                    // ratio. Example: on a 16:9 screen with
                                                    // orthographicSize 5, a texture 1778 pixels wide
                                                    // gets an x scale of about 1.
                                                    float adjustScalex = ((Camera.main.orthographicSize * 200) * ((Screen.width * 1.0f) / Screen.height)) / GetComponent<SpriteRenderer>().sprite.texture.width;

                                                    transform.localScale = new Vector3(adjustScalex, adjustScaley, 1);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
