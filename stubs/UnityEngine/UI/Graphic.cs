// Stand-in for the Unity engine: UnityEngine.UI.Graphic, MaskableGraphic, Image and Text. Nothing is drawn:
// a graphic holds what it shows and is what pointer hit tests find (UI/StandInUi.cs).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A visible UI element: its RectTransform is its area on screen.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color colorValue = Color.white;
        private Material materialValue;
        private bool raycastTargetValue = true;

        public virtual Color color
        {
            get { return this.colorValue; }
            set { this.colorValue = value; }
        }

        /// <summary>
        /// The material set on the graphic (there is no default canvas material here: null until set).
        /// </summary>
        public virtual Material material
        {
            get { return this.materialValue; }
            set { this.materialValue = value; }
        }

        /// <summary>
        /// Whether pointers hit this graphic.
        /// </summary>
        public virtual bool raycastTarget
        {
            get { return this.raycastTargetValue; }
            set { this.raycastTargetValue = value; }
        }

        public RectTransform rectTransform
        {
            get { return this.transform as RectTransform; }
        }

        /// <summary>
        /// The nearest active and enabled Canvas at or above the object.
        /// </summary>
        public Canvas canvas
        {
            get
            {
                for (Transform current = this.transform; current != null; current = current.parent)
                {
                    Canvas found = current.GetComponent<Canvas>();
                    if (found != null && found.isActiveAndEnabled)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        private Sprite spriteValue;

        public Sprite sprite
        {
            get { return this.spriteValue; }
            set { this.spriteValue = value; }
        }
    }

    /// <summary>
    /// Shows a string.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string textValue = string.Empty;

        public virtual string text
        {
            get { return this.textValue; }
            set { this.textValue = value; }
        }
    }
}
