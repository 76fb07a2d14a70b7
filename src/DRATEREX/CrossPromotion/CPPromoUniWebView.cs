namespace DRATEREX.CrossPromotion
{
    using DRATEREX.CrossPromotion.Data;

    /// <summary>
    /// The promotion page.
    /// </summary>
    public class CPPromoUniWebView : CPUniWebView
    {
        public override string SetURLAdresssforWebView()
        {
            // The backend promotion page address, read by the base class's Initialize and loaded
            // on button click.
            return CPDataManager.Data.promoPage.promoPageURL;
        }
    }
}
