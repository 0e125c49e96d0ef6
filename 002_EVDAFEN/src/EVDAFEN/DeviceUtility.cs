/*
 * Treats a device as a tablet when its longer screen side measures at least 5 inches, e.g. 2048 px
 * at 264 dpi gives about 7.8 inches; an unknown dpi of 0 reports false.
 */
using UnityEngine;

namespace EVDAFEN
{
    public static class DeviceUtility
    {
        public static bool IsDeviceTablet
        {
            get
            {
                float inches = 0.0f;

                if (Screen.dpi > 0)
                {
                    // screen pixel size
                    float wpixels = Mathf.Max(Screen.width, Screen.height);
                    // inch sizes
                    inches = wpixels / Screen.dpi;

                    if (inches >= 5)
                        return true;
                }

                return false;
            }
        }
    }
}
