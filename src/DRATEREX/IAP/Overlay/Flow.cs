/*
 * Runs the store's startup sequence as a promise chain. It loads the UI and tells the client, then
 * restores backend data from cache if present so the client can initialize before the network
 * answers. After that it downloads backend data, validates and merges it, saves it and sets up the
 * store. A missing or unreadable cache initializes the client with ABTesting.None. Download
 * failures and store setup failures are each retried every four seconds. _iapBackendData holds the
 * latest downloaded data, which SetupStore and its retries read.
 */
using System;
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using JetBrains.Annotations;

namespace DRATEREX.IAP.Overlay
{
    public class Flow
    {
        /// <summary>
        /// Seconds to wait before retrying either the download or the store setup.
        /// </summary>
        private const float CheckInternetInterval = 4f;
        [NotNull] private readonly IUILoader _uiLoader;
        [NotNull] private readonly IIAPDataLoader _dataLoader;
        [NotNull] private readonly IIAPBaseConnector _iapBaseConnector;
        [NotNull] private readonly ITimer _timer;
        [NotNull] private readonly IFlowClient _client;
        private IAPBackendData _iapCachedData;
        private IAPBackendData _iapBackendData;

        public Flow([NotNull] IUILoader uiLoader, [NotNull] IIAPDataLoader dataLoader,
            [NotNull] IIAPBaseConnector baseConnector, [NotNull] ITimer timer, [NotNull] IFlowClient client)
        {
            _uiLoader = uiLoader;
            _dataLoader = dataLoader;
            _iapBaseConnector = baseConnector;
            _timer = timer;
            _client = client;
        }

        public void Start(IPlatform platform)
        {
            IAP.Logger.Log("Loading IAP Scene");
            _uiLoader.LoadUI()
                .Then(x =>
                {
                    _client.DoUILoaded(x, platform);
                })
                .Then(x =>
                {
                    // On every branch the client gets DoModuleInitialized before the download
                    // starts; on the cached path this happens only after the cache save resolves.
                    if (_dataLoader.HasDataCached)
                    {
                        IAP.Logger.Log("Load backend iap data from cache");
                        _dataLoader.LoadFromCache().Then(y =>
                            {
                                // Cache errors and a different cache version are treated like
                                // having no cache; any other LoadingError value still goes through
                                // the merge.
                                if (y.LoadingError != LoadingError.CacheError &&
                                    y.LoadingError != LoadingError.DifferentCacheVersion)
                                {
                                    DataSynchronizer.SynchronizeData(_iapBaseConnector.GetMostUpdatedData(),
                                        y.BackendData);
                                    _client.DoCachedBackendDataLoaded(y.BackendData);
                                    // The current IAP.BackendVersion is stamped on the data just
                                    // before it is written back to the cache.
                                    y.BackendData.BackendVersion = IAP.BackendVersion;
                                    _dataLoader.SaveToCache(y.BackendData)
                                        .Then(() =>
                                        {
                                            _client.DoModuleInitialized(y.BackendData.ABTestingID);
                                            // The first download does not force a refresh; only
                                            // retries pass true.
                                            LoadInternetData(false);
                                        });
                                }
                                else
                                {
                                    _client.DoModuleInitialized(ABTesting.None);
                                    LoadInternetData(false);
                                }
                            })
                            .Catch(e =>
                            {
                                IAP.Logger.Log("An exception happened while loading from cache : \n" + e.Message +
                                           "\n" + e.StackTrace);
                                _client.DoModuleInitialized(ABTesting.None);
                                LoadInternetData(false);
                            });
                    }
                    else
                    {
                        IAP.Logger.Log("Backend data not cached on the device.");
                        _client.DoModuleInitialized(ABTesting.None);
                        LoadInternetData(false);
                    }
                })
                .Catch(e =>
                {
                    // Failures from UI loading or from the client callbacks end here and are only
                    // logged; nothing is retried at this level.
                    IAP.Logger.Log("An error happened while running IAP flow : \n" + e.Message + "\n" +
                               e.StackTrace);
                });
        }

        private void LoadInternetData(bool forceRefresh = false)
        {
            IAP.Logger.Log("Download backend iap data from internet");
            _dataLoader.LoadFromInternet(_client.DPBaseProxy, forceRefresh)
                .Then(x =>
                {
                    // A connection failure goes straight to the retry path without throwing.
                    if (x.LoadingError == LoadingError.CannotConnect)
                    {
                        DoLoadingBackendDataFailed(new Exception("Connexion probably timed out."));
                        return;
                    }

                    IAP.Logger.Log("Succeed to connect to the server.");

                    string errors;
                    if (!DataSynchronizer.CheckDataIntegrity(x.BackendData, out errors))
                    {
                        // Thrown inside Then, so the Catch below sends invalid data to
                        // DoLoadingBackendDataFailed as well, which retries with forceRefresh set.
                        throw new Exception("Data is no valid : " + errors);
                    }

                    DataSynchronizer.SynchronizeData(_iapBaseConnector.GetMostUpdatedData(), x.BackendData);
                    _client.DoBackendDataDownloaded(x.BackendData);
                    // Kept in a field because SetupStore takes no argument and is rescheduled by
                    // the timer.
                    _iapBackendData = x.BackendData;
                    _iapBackendData.BackendVersion = IAP.BackendVersion;
                    // Store setup starts only after the cache save resolves.
                    _dataLoader.SaveToCache(_iapBackendData).Then(SetupStore);
                }).Catch(e => { DoLoadingBackendDataFailed(e); });
        }

        private void SetupStore()
        {
            IAP.Logger.Log("Setup IAP Base.");
            // IAPBaseConnector.Setup returns the same promise while a setup is running or after it
            // has succeeded.
            _iapBaseConnector.Setup(_iapBackendData)
                .Then(x => DataSynchronizer.SynchronizeData(x, _iapBackendData))
                .Then(x => _client.DoIAPBaseSetupSucceeded(_iapBackendData))
                .Then(x => _iapBackendData.BackendVersion = IAP.BackendVersion)
                .Then(x => _dataLoader.SaveToCache(_iapBackendData))
                .Catch(exception =>
                {
                    IAP.Logger.Log("Setup of IAP Base failed. Will retry in " + CheckInternetInterval + "s");
                    // The cast requires the rejection to be a SetupFailedException, as
                    // IAPBaseConnector produces; any other exception type makes the cast throw.
                    var error = ((SetupFailedException) exception).Error;
                    _client.DoIAPBaseSetupFailed(error);
                    // Reschedules the whole method, so each attempt reads the current
                    // _iapBackendData.
                    _timer.WaitSeconds(CheckInternetInterval, SetupStore);
                });
        }

        private void DoLoadingBackendDataFailed(Exception e)
        {
            IAP.Logger.Log("An error happened while running IAP flow to load internet data. Will retyr in " +
                       CheckInternetInterval + "s : \n" +
                       e.Message + "\n" +
                       e.StackTrace);
            _client.DoCannotConnectBackendServer();
            // Retries force a refresh and repeat every four seconds until a download passes.
            _timer.WaitSeconds(CheckInternetInterval, () => { LoadInternetData(true); });
        }
    }
}
