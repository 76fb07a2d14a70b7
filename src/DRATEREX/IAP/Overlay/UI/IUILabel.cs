/*
 * UI element with label data that can be read and set.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILabel : IUIElement 
	{
		LabelData LabelData { get; set; }
	}
}
