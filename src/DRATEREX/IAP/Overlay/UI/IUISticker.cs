/*
 * UI element with sticker data that can be read and set.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUISticker : IUIElement
	{
		StickerData StickerData { get; set; }
	}
}
