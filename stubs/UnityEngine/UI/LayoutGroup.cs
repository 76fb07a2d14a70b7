// Stand-in for the Unity engine: UnityEngine.RectOffset, UnityEngine.UI.LayoutGroup, HorizontalLayoutGroup and
// VerticalLayoutGroup. A horizontal group places its active children in a row from its upper-left corner inside
// its padding, each keeping its own size, before the UI is hit; a vertical group only holds its padding (the game
// only sets it).
namespace UnityEngine
{
    /// <summary>
    /// Margins on the four sides.
    /// </summary>
    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Lays out the children of its object.
    /// </summary>
    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        private RectOffset paddingValue = new RectOffset();

        public RectOffset padding
        {
            get { return this.paddingValue; }
            set { this.paddingValue = value; }
        }

        /// <summary>
        /// Places the children of every active group (Unity does it in its layout pass before drawing).
        /// </summary>
        internal static void LayoutAll()
        {
            foreach (LayoutGroup group in StandInPlayer.LiveComponents<LayoutGroup>())
            {
                if (group.isActiveAndEnabled)
                {
                    group.SetLayout();
                }
            }
        }

        internal virtual void SetLayout()
        {
        }
    }

    /// <summary>
    /// Places its children side by side from left to right.
    /// </summary>
    public class HorizontalLayoutGroup : LayoutGroup
    {
        internal override void SetLayout()
        {
            RectTransform group = (RectTransform)this.transform;
            float left = group.rect.xMin + this.padding.left;
            float top = group.rect.yMax - this.padding.top;
            foreach (Transform child in group.children)
            {
                RectTransform childRect = child as RectTransform;
                if (childRect == null || !child.gameObject.activeSelf)
                {
                    continue;
                }
                Rect size = childRect.rect;
                Vector3 place = new Vector3(left + size.width * childRect.pivot.x, top - size.height * (1f - childRect.pivot.y), childRect.localPosition.z);
                if (childRect.localPosition != place)
                {
                    childRect.localPosition = place;
                }
                left += size.width;
            }
        }
    }

    /// <summary>
    /// Stacks its children from top to bottom.
    /// </summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
    }
}
