/*
 * Receives whether an unlocking attempt failed or succeeded.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IIAPLockListener {
		void DoOnUnlockingFailed ();
		void DoOnUnlockingSucceeded ();
	}
}
