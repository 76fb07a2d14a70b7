/*
 * Image element holding a URL and untyped content, told when loading starts and ends.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIImage : IUIElement
	{
		string ImageURL { get; set; }
		object ImageContent { get; set; }
		
		void InformLoadStarted ();
		void InformLoadEnded ();
	}
}
