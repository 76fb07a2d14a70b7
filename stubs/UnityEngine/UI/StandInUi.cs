// Stand-in for the Unity engine: the UI's hit test and its frame hooks. Not part of Unity's API:
// StandInUi.ScreenCenterOf tells the start program and tests where to touch a UI object. The hit test treats
// every canvas as a screen-space overlay: the topmost active and enabled raycast-target Graphic whose rect
// holds the screen point, topmost meaning the highest root canvas sortingOrder, then the last drawn (later in
// hierarchy order).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Where UI is on the screen.
    /// </summary>
    public static class StandInUi
    {
        /// <summary>
        /// The screen point (pixels, origin bottom-left, as touches use) at the centre of the object's
        /// RectTransform rect; the object's position for an object without one.
        /// </summary>
        public static Vector2 ScreenCenterOf(GameObject gameObject)
        {
            Canvas.LayoutRootCanvases();
            RectTransform rectTransform = gameObject.transform as RectTransform;
            Vector3 point = rectTransform != null ? rectTransform.TransformPoint(rectTransform.rect.center) : gameObject.transform.position;
            return new Vector2(point.x, point.y);
        }

        /// <summary>
        /// The object of the topmost raycast-target Graphic under the screen point, or null.
        /// </summary>
        internal static GameObject Raycast(Vector2 screenPoint)
        {
            List<Canvas> roots = new List<Canvas>();
            foreach (Canvas canvas in StandInPlayer.LiveComponents<Canvas>())
            {
                if (canvas.isActiveAndEnabled && canvas.isRootCanvas)
                {
                    roots.Add(canvas);
                }
            }
            GameObject hit = null;
            foreach (Canvas canvas in roots.OrderBy(canvas => canvas.sortingOrder))
            {
                hit = LastHitUnder(canvas.transform, screenPoint) ?? hit;
            }
            return hit;
        }

        /// <summary>
        /// The last object in drawing order (depth first, children after their parent) under the node whose
        /// graphic holds the point; inactive objects and disabled nested canvases are skipped.
        /// </summary>
        private static GameObject LastHitUnder(Transform node, Vector2 screenPoint)
        {
            GameObject hit = null;
            foreach (Graphic graphic in node.GetComponents<Graphic>())
            {
                Vector2 local;
                if (graphic.isActiveAndEnabled && graphic.raycastTarget && graphic.rectTransform.ScreenToLocal(screenPoint, out local)
                    && graphic.rectTransform.rect.Contains(local))
                {
                    hit = node.gameObject;
                }
            }
            foreach (Transform child in node.children)
            {
                Canvas nested = child.GetComponent<Canvas>();
                if (child.gameObject.activeSelf && (nested == null || nested.enabled))
                {
                    hit = LastHitUnder(child, screenPoint) ?? hit;
                }
            }
            return hit;
        }
    }

    public static partial class StandInPlayer
    {
        /// <summary>
        /// Root canvases follow the screen; then OnGUI runs on every active and enabled script that has it.
        /// </summary>
        static partial void GuiFrame()
        {
            Canvas.LayoutRootCanvases();
            foreach (MonoBehaviour behaviour in LiveComponents<MonoBehaviour>())
            {
                if (behaviour.isActiveAndEnabled && behaviour.started)
                {
                    Send(behaviour, "OnGUI");
                }
            }
        }

        static partial void ResetUi()
        {
            EventSystem.ResetAll();
        }
    }
}
