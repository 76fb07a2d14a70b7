/*
 * Four corners numbered 0 to 3, running clockwise from TopLeft.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
	public enum AnchorPosition
	{
		TopLeft = 0,
		TopRight,
		BottomRight,
		BottomLeft
	}
}
