/*
 * Callbacks for setup completion, the store UI opening or closing, and an item bought by ID.
 */
namespace DRATEREX.IAP
{
	public interface IIAPListener
	{
		void DoSetupCompleted ();
		void DoToggleStoreUI (bool isOpen);
		void DoItemBought (string ID);
	}
}
