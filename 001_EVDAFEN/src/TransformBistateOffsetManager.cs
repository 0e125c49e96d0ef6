/*
 * Computes how far the screen extends beyond a 2:3 design area. A static property exposes the
 * result: it finds the scene object named TransformBistateOffsetManager once, then recomputes the
 * offset whenever the screen aspect ratio changes.
 */
using UnityEngine;
using EVDAFEN;

public class TransformBistateOffsetManager : MonoBehaviour
{
    public Camera UICamera;

    private Vector3 _cornerOffset = Vector3.zero;

    /// <summary>
    /// Starts at -1 so the first CornerOffset read always computes the offset.
    /// </summary>
    private float _lastSeenAspectRatio = -1;

    private const float DesiredAspectRatio = 2f/3f;

    void UpdateOffsets()
    {
        if (UICamera != null)
        {
            _cornerOffset = GetCornerOffsetForCamera(UICamera);
            _lastSeenAspectRatio = (float)Screen.width / Screen.height;
        }
    }

    public static Vector3 GetCornerOffsetForCamera(Camera pCamera)
    {
        Vector3 cornerOffset = Vector3.zero;

        float aspectRatio = (float)Screen.width / Screen.height;

        // The world-space vector from the view's center to its top-right corner.
        cornerOffset = pCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f)) - pCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));

        if (aspectRatio > DesiredAspectRatio)
        {
            // On wider screens only the extra width remains. For example, aspect 1.0 leaves x
            // times (1 - 0.667), about a third of the half width. Taller screens keep extra height
            // the same way.
            cornerOffset.x -= cornerOffset.x * (DesiredAspectRatio / aspectRatio);
            cornerOffset.y = 0f;
        }
        else if (aspectRatio < DesiredAspectRatio)
        {
            cornerOffset.x = 0f;
            cornerOffset.y -= cornerOffset.y * (aspectRatio / DesiredAspectRatio);
        }
        else
        {
            cornerOffset.x = cornerOffset.y = 0f;
        }

        return cornerOffset;
    }

    private static TransformBistateOffsetManager _instance;

    public static Vector3 CornerOffset
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("TransformBistateOffsetManager");
                if (go != null)
                {
                    _instance = go.GetComponent<TransformBistateOffsetManager>();
                }
            }

            if (_instance != null)
            {
                if (_instance._lastSeenAspectRatio != (float)Screen.width / Screen.height)
                {
                    _instance.UpdateOffsets();
                }

                return _instance._cornerOffset;
            }
            else
            {
                // Without that scene object, the offset is zero.
                return Vector3.zero;
            }
        }
    }
}
