namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// The views of the store's UI scene.
    /// </summary>
    public class IAPViews
    {
        public IStarterUI StarterUI;
        public IStoreUI StoreUI;
        public IPopup Popup;
        public ILocker Locker;
        public IScreenInfo ScreenInfo;
    }
}
