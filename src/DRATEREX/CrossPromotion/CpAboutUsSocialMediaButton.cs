namespace DRATEREX.CrossPromotion
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// A social network's button on the about-us page: its icon, and a press opens its address.
    /// </summary>
    public class CpAboutUsSocialMediaButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private string url;

        public void SetData(Sprite sprite, string url)
        {
            if (sprite != null)
            {
                this.icon.sprite = sprite;
            }

            this.url = url;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(this.url))
            {
                Application.OpenURL(this.url);
            }
        }
    }
}
