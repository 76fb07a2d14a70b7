namespace DRATEREX.CrossPromotion
{
    using DRATEREX.CrossPromotion.Data;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Fills the promotion button from the backend data: the promoted game's icon once the pictures
    /// are in, and its text unless the data is the stored copy. Without data the button keeps its
    /// look. Sits on the promotion module's canvas.
    /// </summary>
    public class CPPromoDataManager : MonoBehaviour
    {
        [SerializeField]
        private Image buttonImage;

        [SerializeField]
        private Text buttonText;

        public void FillUIWithBackendData()
        {
            if (CPDataManager.Data == null)
            {
                return;
            }

            CPDataPromoPage promoPage = CPDataManager.Data.promoPage;
            if (CPDataManager.ImagesHasBeenLoaded && promoPage.buttonSprite != null)
            {
                this.buttonImage.sprite = promoPage.buttonSprite;
            }

            if (!CPBackendData.Instance.IsLocalBackendData && !string.IsNullOrEmpty(promoPage.buttonText))
            {
                this.buttonText.text = promoPage.buttonText;
            }
        }
    }
}
