// Stand-in for the Unity engine: UnityEngine.GUI (immediate-mode UI, called from OnGUI). Nothing is drawn; a
// button answers to touches. GUI coordinates have their origin at the top-left of the screen, y down.
namespace UnityEngine
{
    /// <summary>
    /// Controls drawn and handled in OnGUI.
    /// </summary>
    public static class GUI
    {
        /// <summary>
        /// True in the frame a touch is lifted inside the rect.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 guiPoint = new Vector2(touch.position.x, Screen.height - touch.position.y);
                if (touch.phase == TouchPhase.Ended && position.Contains(guiPoint))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
