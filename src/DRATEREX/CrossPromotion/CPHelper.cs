namespace DRATEREX.CrossPromotion
{
    using UnityEngine;

    /// <summary>
    /// Input checks shared by the cross-promotion modules.
    /// </summary>
    public static class CPHelper
    {
        /// <summary>
        /// True unless more than one finger touches the screen, so a multi-finger touch opens nothing.
        /// </summary>
        public static bool SingleInputCheck()
        {
            return Input.touchCount <= 1;
        }
    }
}
