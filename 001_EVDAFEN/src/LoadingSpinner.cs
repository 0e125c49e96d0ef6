using UnityEngine;

/// <summary>
/// Allows us to draw a circular progress indicator and quickly determines frame rotation for us.
/// </summary>
public class LoadingSpinner : MonoBehaviour
{
    private const int DotsInFullCircle = 8;   // how many distinct visual frames we have

    void Update()
    {
        float turns = Time.realtimeSinceStartup * 1.5f;

        // Snaps the angle to multiples of 45°, so the dots step between frames instead of rotating
        // smoothly, at 1.5 turns per second using real time.
        float angle = (int)(turns * DotsInFullCircle) * 360 / DotsInFullCircle;
        transform.localEulerAngles = new Vector3(0, 0, angle);
    }
}
