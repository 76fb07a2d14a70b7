using System;
using System.IO;
using DRATEREX.IAP.Promises;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
    /// <summary>
    /// Gets the store's backend document from the framework (IDPBaseProxy.GetFetchedData) and keeps a
    /// copy in the device's data folder; a copy of another BackendVersion is not used.
    /// </summary>
    public class IAPDataLoader : IIAPDataLoader
    {
        private static string CachePath
        {
            get { return Path.Combine(Application.persistentDataPath, IAP.IAPModuleKey, "iapData.json"); }
        }

        public bool HasDataCached
        {
            get { return File.Exists(CachePath); }
        }

        public IPromise<BackendDataLoadingResult> LoadFromCache()
        {
            BackendDataLoadingResult result = new BackendDataLoadingResult();
            try
            {
                result.BackendData = Parse(File.ReadAllText(CachePath));
                if (result.BackendData.BackendVersion != IAP.BackendVersion)
                {
                    result.LoadingError = LoadingError.DifferentCacheVersion;
                }
            }
            catch (Exception e)
            {
                IAP.Logger.Log("Cached backend data unreadable: " + e.Message);
                result.LoadingError = LoadingError.CacheError;
            }

            Promise<BackendDataLoadingResult> promise = new Promise<BackendDataLoadingResult>();
            promise.Resolve(result);
            return promise;
        }

        public IPromise SaveToCache(IAPBackendData data)
        {
            Promise promise = new Promise();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CachePath));
                File.WriteAllText(CachePath, JsonUtility.ToJson(data));
                promise.Resolve();
            }
            catch (Exception e)
            {
                promise.Reject(e);
            }

            return promise;
        }

        /// <summary>
        /// Resolves with the document, or with CannotConnect when the framework could not fetch it or it is
        /// not a store document. The framework fetches again after a failed fetch, so forceRefresh changes
        /// nothing here.
        /// </summary>
        public IPromise<BackendDataLoadingResult> LoadFromInternet(IDPBaseProxy moduleProxy, bool forceRefresh = false)
        {
            Promise<BackendDataLoadingResult> promise = new Promise<BackendDataLoadingResult>();
            moduleProxy.SetBackendVersionRequested();
            moduleProxy.GetFetchedData()
                .Then(text => promise.Resolve(new BackendDataLoadingResult { BackendData = Parse(text) }))
                .Catch(e =>
                {
                    IAP.Logger.Log("Backend data not fetched: " + e.Message);
                    promise.Resolve(new BackendDataLoadingResult { LoadingError = LoadingError.CannotConnect });
                });
            return promise;
        }

        private static IAPBackendData Parse(string text)
        {
            IAPBackendData data = JsonUtility.FromJson<IAPBackendData>(text);
            if (data == null || data.BackendItemDatas == null || data.BackendItemDatas.Length == 0)
            {
                throw new FormatException("No store items in the document.");
            }

            return data;
        }
    }
}
