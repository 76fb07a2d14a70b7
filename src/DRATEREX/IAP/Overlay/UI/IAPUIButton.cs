/*
 * Turns a press on the object into a call of the Click action and writes a ButtonData's text to
 * the label. Show and Hide switch the whole object on and off.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// A button of the store's UI: a press calls Click.
    /// </summary>
    public class IAPUIButton : MonoBehaviour, IUIButton, IPointerClickHandler
    {
        [SerializeField]
        private Text label = null;

        private ButtonData buttonData;

        public Action Click { get; set; }

        /// <summary>
        /// What the button shows; its label shows the text.
        /// </summary>
        public ButtonData ButtonData
        {
            get
            {
                return this.buttonData;
            }

            set
            {
                this.buttonData = value;
                // The label is optional. Without one, the data is still stored but nothing is
                // shown.
                if (this.label != null)
                {
                    // Null data empties the label instead of keeping the old text.
                    this.label.text = value != null ? value.Text : string.Empty;
                }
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

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no handler set, a press does nothing. An item's Recycle clears the handler this
            // way.
            if (this.Click != null)
            {
                this.Click();
            }
        }
    }
}
