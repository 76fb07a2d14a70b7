using System;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// A promise that can still be rejected.
    /// </summary>
    public interface IRejectable
    {
        /// <summary>
        /// Rejects the promise: the handlers waiting for it (.Catch) get the exception.
        /// </summary>
        void Reject(Exception ex);
    }
}
