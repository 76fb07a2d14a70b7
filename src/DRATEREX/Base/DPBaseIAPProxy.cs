using System;
using DRATEREX.Base.ModulesDataServicers;
using DRATEREX.IAP;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.Base
{
    /// <summary>
    /// What the store module sees of the framework: it reports being up and on screen through it,
    /// and gets its backend data (iapData) from it.
    /// </summary>
    internal class DPBaseIAPProxy : IDPBaseProxy
    {
        private static readonly string logTag = typeof(DPBaseIAPProxy).Name;

        /// <summary>
        /// Whether the store says it is showing.
        /// </summary>
        public bool IsModuleOnScreen { get; private set; }

        public void DoModuleInitialized()
        {
            DPBase.Instance.OnIAPModuleInitialized();
        }

        public void SetBackendVersionRequested()
        {
            DPLogger.Log(logTag, "Store backend data version " + DRATEREX.IAP.IAP.BackendVersion + " requested.");
        }

        public void SetABTesting(ABTesting abTesting)
        {
            DPLogger.Log(logTag, "Store A/B test group: " + abTesting);
        }

        /// <summary>
        /// Busy while any framework screen shows.
        /// </summary>
        public bool IsScreenBusy()
        {
            return DPBase.IsOnScreen;
        }

        public void SetModuleOnScreen(bool onScreen)
        {
            this.IsModuleOnScreen = onScreen;
        }

        /// <summary>
        /// Resolves with the iapData document, fetching it again if the last fetch failed; rejects
        /// when it cannot be fetched.
        /// </summary>
        public IPromise<string> GetFetchedData()
        {
            Promise<string> promise = new Promise<string>();
            DPBase.Instance.GetModuleData(DPModulesDataServicesKeys.iapData, data =>
            {
                if (data != null)
                {
                    promise.Resolve(data);
                }
                else
                {
                    promise.Reject(new Exception("The store's backend data could not be fetched."));
                }
            });
            return promise;
        }
    }
}
