using System;
using DPParentsLock;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// Keeps purchases behind the parents lock: only an adult's right answer opens it.
    /// </summary>
    public class IAPLocker : MonoBehaviour, ILocker
    {
        /// <summary>
        /// Shows the parents lock; the callback gets whether it was opened (a wrong answer or its close
        /// button gives false).
        /// </summary>
        public void OpenUnlockable(Action<bool> onAgeVerificationResult)
        {
            DPParentsLockManager.Show((isRight, arguments) => onAgeVerificationResult(isRight), true, true, null);
        }

        /// <summary>
        /// Closes the parents lock without an answer.
        /// </summary>
        public void ForceClose()
        {
            DPParentsLockManager.ForceParentLockToClose();
        }
    }
}
