/*
 * Popup message kinds numbered 0 to 4, with LoadDataNoInternet first.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public enum PopupMessage
	{
		LoadDataNoInternet,
		BuyItemNoInternet,
		RestoreFailed,
		SetupFailed,
		IAPDisabledOnDevice
	}
}
