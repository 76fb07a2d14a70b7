/*
 * Opens an unlockable and reports a bool result through a callback, or force-closes it.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
namespace DRATEREX.IAP.Overlay.UI
{
    public interface ILocker
    {
		void OpenUnlockable (Action<bool> onAgeVerificationResult);
		void ForceClose ();
    }
}
