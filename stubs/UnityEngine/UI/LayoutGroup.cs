// Stand-in for the Unity engine: UnityEngine.RectOffset, UnityEngine.UI.LayoutGroup and VerticalLayoutGroup.
// The settings are held; no layout pass runs (the game only sets the padding).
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
    }

    /// <summary>
    /// Stacks its children from top to bottom.
    /// </summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
    }
}
