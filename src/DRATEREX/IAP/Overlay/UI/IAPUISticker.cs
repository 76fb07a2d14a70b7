/*
 * Shows a StickerData's short text on a store item's sticker. Show and Hide switch the sticker's
 * object on and off.
 */
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// A sticker on a store item, with a short text.
    /// </summary>
    public class IAPUISticker : MonoBehaviour, IUISticker
    {
        [SerializeField]
        private Text text = null;

        private StickerData stickerData;

        public StickerData StickerData
        {
            get
            {
                return this.stickerData;
            }

            set
            {
                this.stickerData = value;
                // Null data empties the text, so a cleared sticker shows no leftover words.
                this.text.text = value != null ? value.Text : string.Empty;
            }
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
