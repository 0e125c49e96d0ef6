using UnityEngine;

public class SleepModeController : MonoBehaviour
{
    /// <summary>
    /// Gets the instance of this singleton. Will be instantiated if necessary.
    /// </summary>
    public static SleepModeController Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created lazily on a new GameObject that survives scene loads.
                _instance = new GameObject().AddComponent<SleepModeController>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Gets or sets whether the device may go to sleep. Allowing sleep again
    /// takes effect after a 20 second delay.
    /// </summary>
    public bool IsSleepingAllowed
    {
        get
        {
            return _sleepModeAllowed;
        }
        set
        {
            // Only a change of value acts; assigning the current value again does nothing.
            if (_sleepModeAllowed && !value)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                this.CancelInvokeRealtime("AllowSleeping");
            }
            else if (!_sleepModeAllowed && value)
            {
                // The delay is realtime, so it elapses even with timeScale zero. Disallowing again
                // before it runs cancels it.
                this.InvokeRealtime("AllowSleeping", 20);
            }
            _sleepModeAllowed = value;
        }
    }

    private void AllowSleeping()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    private static SleepModeController _instance;

    private bool _sleepModeAllowed = true;
}
