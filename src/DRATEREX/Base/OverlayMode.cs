namespace DRATEREX.Base
{
    /// <summary>
    /// How the cross-promotion overlay is laid out (runtime setting crossPromotionOverlayID): the full
    /// overlay has every section; the horizontal-vertical one only about-us and settings.
    /// </summary>
    public enum OverlayMode
    {
        FULL_OVERLAY,
        HORIZONTAL_VERTICAL_OVERLAY
    }
}
