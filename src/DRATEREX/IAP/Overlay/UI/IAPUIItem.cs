using DRATEREX.IAP.Overlay.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// An item in the store: picture, title, description, sticker and buy button. Its objects are named
    /// after the item's id ("IAPItem_&lt;id&gt;", its buy button "IAPItem_&lt;id&gt;_Buy").
    /// </summary>
    public class IAPUIItem : MonoBehaviour, IUIItem
    {
        private static readonly Color Normal = Color.white;
        private static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);

        [SerializeField]
        private ItemSize itemSize = ItemSize.Small;
        [SerializeField]
        private IAPUILabel title = null;
        [SerializeField]
        private IAPUILabel description = null;
        [SerializeField]
        private IAPUIButton buyButton = null;
        [SerializeField]
        private IAPUIButton videoButton = null;
        [SerializeField]
        private IAPUIImage image = null;
        [SerializeField]
        private IAPUISticker sticker = null;
        [SerializeField]
        private Image background = null;

        /// <summary>
        /// The gap between two items of a row, in pixels.
        /// </summary>
        [SerializeField]
        private float spacing = 20f;

        private string id;
        private bool greyedOut;

        public string ID
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.gameObject.name = "IAPItem_" + value;
                this.buyButton.gameObject.name = "IAPItem_" + value + "_Buy";
                this.videoButton.gameObject.name = "IAPItem_" + value + "_Video";
            }
        }

        public ItemSize ItemSize
        {
            get { return this.itemSize; }
        }

        /// <summary>
        /// Puts the item at its place in its row, the row centred.
        /// </summary>
        public ItemPlacement Placement
        {
            set
            {
                RectTransform rect = (RectTransform)this.transform;
                float step = rect.sizeDelta.x + this.spacing;
                rect.anchoredPosition = new Vector2((value.Index - (value.Count - 1) / 2f) * step, rect.anchoredPosition.y);
            }
        }

        public IUILabel Title
        {
            get { return this.title; }
        }

        public IUILabel Description
        {
            get { return this.description; }
        }

        public IUIButton BuyButton
        {
            get { return this.buyButton; }
        }

        public IUIButton VideoButton
        {
            get { return this.videoButton; }
        }

        public IUIImage Image
        {
            get { return this.image; }
        }

        public IUISticker Sticker
        {
            get { return this.sticker; }
        }

        /// <summary>
        /// A greyed-out item (one already owned) shows dimmed.
        /// </summary>
        public bool GreyedOut
        {
            get
            {
                return this.greyedOut;
            }

            set
            {
                this.greyedOut = value;
                this.background.color = value ? Grey : Normal;
            }
        }

        /// <summary>
        /// Back to a plain item: no video button, no sticker, not greyed out.
        /// </summary>
        public void Initialize()
        {
            this.videoButton.Hide();
            this.sticker.Hide();
            this.buyButton.Show();
            this.GreyedOut = false;
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void Recycle()
        {
            this.Hide();
            this.buyButton.Click = null;
            this.videoButton.Click = null;
        }

        public void ShowVideoButton()
        {
            this.videoButton.Show();
        }
    }
}
