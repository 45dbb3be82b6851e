/*
 * Spins its object each frame while Rotate is set, around local Z when IsProjector is set and
 * local Y otherwise; BaseScale is only stored here, for SelectorHelper to read.
 */
using UnityEngine;

[System.Serializable]
public class SelectorBase : MonoBehaviour
{
    public bool Rotate;
    public bool IsProjector = false;
    public float RotateDegreesPerSecond = 15;
    public Vector3 BaseScale = Vector3.one;

    void Reset()
    {
        Rotate = true;
        IsProjector = false;
        RotateDegreesPerSecond = 15;
        BaseScale = Vector3.one;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Rotate)
        {
            // Degrees for this frame, e.g. 15 degrees per second at 60 frames per second turns
            // 0.25 degrees.
            float squishFactor = RotateDegreesPerSecond * Time.deltaTime;
            if (IsProjector)
            {
                transform.Rotate(Vector3.forward, squishFactor);
            }
            else
            {
                transform.Rotate(Vector3.up, squishFactor);
            }
        }
    }
}
