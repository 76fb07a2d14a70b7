/*
 * UI element with a settable click action and settable button data.
 */
using System;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIButton : IUIElement
	{
		Action Click { get; set; }
		ButtonData ButtonData { get; set; }
	}
}
