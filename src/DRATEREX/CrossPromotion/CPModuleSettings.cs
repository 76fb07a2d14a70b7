/*
 * Static screen-orientation helpers: a fixed orientation to force, and a landscape check based on
 * the current screen size.
 */
using DRATEREX.Base;
using DRATEREX.Base.GameSettings;
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    public static class CPModuleSettings
    {   
        private static ScreenOrientation orientationToForce = ScreenOrientation.LandscapeLeft;
        private static bool isLandscapeModeOn;

        public static ScreenOrientation OrientationToForce
        {
            get
            {
                return orientationToForce;
            }
        }

        public static bool IsLandscapeModeOn
        {
            // Recomputed on each read. For example, 1920×1080 gives true, while a square or
            // portrait screen gives false.
            get
            {
                if (Screen.width > Screen.height)
                {
                    isLandscapeModeOn = true;
                }
                else
                {
                    isLandscapeModeOn = false;
                }
                return isLandscapeModeOn;
            }
        }
    }
}
