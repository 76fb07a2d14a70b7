/*
 * Item element combining title and description labels, buy and video buttons, an image and a
 * sticker. Its size can only be read, its placement only set, and it can be greyed out or
 * recycled.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI {
	public interface IUIItem : IUIElement {
		
		string ID { get; set; }
		ItemSize ItemSize { get; }
		ItemPlacement Placement { set; }
		IUILabel Title { get; }
		IUILabel Description { get; }
		IUIButton BuyButton { get; }
		IUIButton VideoButton { get; }
		IUIImage Image { get; }
		IUISticker Sticker { get; }
		bool GreyedOut { get; set; }
		void Recycle ();
		void ShowVideoButton ();
	}
}
