/*
 * Declares two UI contracts: one loads images for item lists and unloads them, and one shows popup
 * messages.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IImageLoaderFlow
	{
		void LoadFromDiskAndWebImagesFor (List<IUIItem> items);
		void UnloadImages ();
		void LoadInBackgroundWebImagesFor (List<IUIItem> items);
	}

	public interface IPopup
	{
		void ShowMessage (PopupMessage message);
	}
}
