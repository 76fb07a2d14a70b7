/*
 * Factory contract with one method that returns a UI item.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItemInstantiator
	{
		IUIItem Instantiate ();
	}
}
