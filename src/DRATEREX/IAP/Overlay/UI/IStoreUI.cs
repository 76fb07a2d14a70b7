/*
 * Store view contract: on-screen state, close and restore buttons, separate large and small item
 * pools, and calls that show or hide indicators, popups, the loading animation and video.
 * BackgroundColor can only be set.
 */
using UnityEngine;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStoreUI : IUIView {
		bool OnScreen { get; }
		IUIButton CloseButton { get; }
		IUIButton RestoreButton { get; }
		UIItemPool UILargeItemsPool { get; }
		UIItemPool UISmallItemsPool { get; }
		void UpdateLayout ();
		Color BackgroundColor { set; }
		void ShowNoInternetIndicator ();
		void HideNoInternetIndicator ();
		void ShowMessagePopup (PopupMessage message);
		void ShowLoadingAnimation ();
		void HideLoadingAnimation ();
		void HideRestoreButton ();
		void PlayVideo (string videoURL);
	}
}
