/*
 * View with a shop button and an exclamation point that can be shown or hidden.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStarterUI : IUIView
	{
		IUIButton ShopButton { get; }
		void DisplayExclamationPoint ();
		void HideExclamationPoint ();
	}
}
