/*
 * Loads the UI views and delivers them through a promise.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILoader
	{
		IPromise<IAPViews> LoadUI ();
	}		
}
