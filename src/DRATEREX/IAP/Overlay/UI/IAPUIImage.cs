/*
 * Tints the picture grey between InformLoadStarted and InformLoadEnded, and shows whatever Sprite
 * is set as ImageContent. ImageURL is only stored here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// A store item's picture: dimmed while it loads, then the loaded sprite.
    /// </summary>
    public class IAPUIImage : MonoBehaviour, IUIImage
    {
        private static readonly Color Loading = new Color(0.6f, 0.6f, 0.6f, 1f);

        [SerializeField]
        private Image image = null;

        private object imageContent;

        public string ImageURL { get; set; }

        /// <summary>
        /// The sprite shown.
        /// </summary>
        public object ImageContent
        {
            get
            {
                return this.imageContent;
            }

            set
            {
                this.imageContent = value;
                // Content that is not a Sprite is still kept in the field, but the shown sprite
                // becomes null.
                this.image.sprite = value as Sprite;
            }
        }

        public void InformLoadStarted()
        {
            this.image.color = Loading;
        }

        public void InformLoadEnded()
        {
            // White is the neutral tint, so the sprite shows in its own colours again.
            this.image.color = Color.white;
        }

        public void Initialize()
        {
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
