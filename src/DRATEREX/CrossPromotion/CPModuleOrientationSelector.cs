namespace DRATEREX.CrossPromotion
{
    using UnityEngine;

    /// <summary>
    /// Picks the module's layout for the screen's orientation: shows that layout's canvas, hides the
    /// other and hands it to the module as its canvas. A module with one layout leaves portrait empty and
    /// uses the landscape one either way.
    /// </summary>
    public class CPModuleOrientationSelector : MonoBehaviour
    {
        [SerializeField]
        private Canvas landscapeCanvas;

        [SerializeField]
        private Canvas portraitCanvas;

        public void Initialize()
        {
            Canvas selected = this.landscapeCanvas;
            Canvas other = this.portraitCanvas;
            if (!CPModuleSettings.IsLandscapeModeOn && this.portraitCanvas != null)
            {
                selected = this.portraitCanvas;
                other = this.landscapeCanvas;
            }

            if (other != null)
            {
                other.gameObject.SetActive(false);
            }

            selected.gameObject.SetActive(true);
            this.GetComponent<CPModule>().canvas = selected;
        }
    }
}
