/*
 * Holds a LabelData and writes its text to the Text component. Show and Hide switch the object on
 * and off.
 */
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// A text of the store's UI.
    /// </summary>
    public class IAPUILabel : MonoBehaviour, IUILabel
    {
        [SerializeField]
        private Text text = null;

        private LabelData labelData;

        public LabelData LabelData
        {
            get
            {
                return this.labelData;
            }

            set
            {
                this.labelData = value;
                // Null data leaves the text empty rather than keeping the previous text.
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
            // Deactivating the object also stops its children rendering.
            this.gameObject.SetActive(false);
        }
    }
}
