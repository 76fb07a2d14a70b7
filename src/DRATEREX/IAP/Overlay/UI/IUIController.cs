/*
 * Receives a click together with the button that was clicked.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIController
	{
		void ButtonClicked (IUIButton button);
	}
}
