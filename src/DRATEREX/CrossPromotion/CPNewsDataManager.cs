namespace DRATEREX.CrossPromotion
{
    using DRATEREX.CrossPromotion.Data;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Fills the news button from the backend data; with the stored copy the button keeps its text.
    /// Sits on the news module's canvas.
    /// </summary>
    public class CPNewsDataManager : MonoBehaviour
    {
        [SerializeField]
        private Text buttonText;

        public void FillUIWithBackendData()
        {
            if (CPDataManager.Data != null && !CPBackendData.Instance.IsLocalBackendData && !string.IsNullOrEmpty(CPDataManager.Data.newsPage.buttonText))
            {
                this.buttonText.text = CPDataManager.Data.newsPage.buttonText;
            }
        }
    }
}
