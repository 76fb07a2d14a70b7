namespace DRATEREX.Base
{
    using System;
    using System.Collections.Generic;
    using DPParentsLock;
    using DRATEREX.Base.Data;
    using DRATEREX.Base.EventAggregator;
    using DRATEREX.Base.ModulesDataServicers;
    using DRATEREX.Base.WWWSupport;
    using DRATEREX.CrossPromotion;
    using DRATEREX.Deploy.Runtime;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// The framework's core. It reads the runtime settings shipped with the build, and each launch
    /// fetches the modules' backend data, starts the cross-promotion and store modules the settings
    /// enable and raises OnUtilitiesAndModulesLaunched once they are ready.
    /// </summary>
    public class DPBase
    {
        /// <summary>
        /// The runtime setting holding the backend address; a relative address is taken from the
        /// program's folder. A module's document is there under its data key plus ".json".
        /// </summary>
        public const string ModulesDataAddressKey = "modulesDataAddress";

        private const string CrossPromotionSceneName = "CPMain";

        private static readonly string logTag = typeof(DPBase).Name;

        private static DPBase instance;

        private readonly DPBaseRuntimeCoreData runtimeCoreData = new DPBaseRuntimeCoreData();
        private readonly CPLoader crossPromotionLoader = new CPLoader();
        private readonly DPBaseIAPProxy iapProxy = new DPBaseIAPProxy();

        /// <summary>
        /// The last document fetched per data key (null when that fetch failed), and the handlers
        /// waiting for a fetch still running.
        /// </summary>
        private readonly Dictionary<string, string> moduleData = new Dictionary<string, string>();
        private readonly Dictionary<string, Action<string>> moduleDataWaiting = new Dictionary<string, Action<string>>();

        private Uri modulesDataAddress;
        private bool isLaunchPending;

        private bool isCrossPromotionInitialized;
        /// <summary>
        /// This launch's cross-promotion data was handed to the module, or could not be fetched.
        /// </summary>
        private bool isCrossPromotionDataSettled;
        private string crossPromotionDataToPublish;

        private bool isIAPStarted;
        private bool isIAPInitialized;
        private bool isIAPDataFailed;

        private DPBase()
        {
            this.ReadRuntimeSettings();
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(this.OnModuleInitialized);
        }

        /// <summary>
        /// Raised once per launch, when every enabled module is ready or left out; it may come during
        /// the LaunchUtilitiesAndModules call.
        /// </summary>
        public event Action OnUtilitiesAndModulesLaunched;

        public static DPBase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DPBase();
                }

                return instance;
            }
        }

        /// <summary>
        /// True while a framework screen shows: a cross-promotion page or its settings, the store or
        /// the parents lock.
        /// </summary>
        public static bool IsOnScreen
        {
            get
            {
                return Instance.crossPromotionLoader.IsModuleOnScreen() || Instance.iapProxy.IsModuleOnScreen || DPParentsLockManager.IsShowing;
            }
        }

        public DPBaseRuntimeCoreData RuntimeCoreData
        {
            get
            {
                return this.runtimeCoreData;
            }
        }

        #region Launch

        /// <summary>
        /// Fetches the backend data and starts the enabled modules. The store starts once per run;
        /// the cross-promotion loads again whenever its scene is gone.
        /// </summary>
        public void LaunchUtilitiesAndModules()
        {
            this.isLaunchPending = true;
            if (this.runtimeCoreData.crossPromotionInformationData.enabled)
            {
                // A cross-promotion still loaded stays initialized; a new one reports again.
                if (!SceneManager.GetSceneByName(CrossPromotionSceneName).isLoaded)
                {
                    this.isCrossPromotionInitialized = false;
                }

                this.isCrossPromotionDataSettled = false;
                this.FetchModuleData(DPModulesDataServicesKeys.crossPromotionData, this.OnCrossPromotionDataFetched);
                this.crossPromotionLoader.LoadAndInitializeModule();
            }

            if (this.runtimeCoreData.iapInformationData.enabled)
            {
                this.isIAPDataFailed = false;
                this.FetchModuleData(DPModulesDataServicesKeys.iapData, this.OnIAPDataFetched);
                if (!this.isIAPStarted)
                {
                    this.isIAPStarted = true;
                    DRATEREX.IAP.IAP.Initialize(this.iapProxy);
                }
            }

            this.CheckLaunched();
        }

        /// <summary>
        /// The data reaches the cross-promotion only once it is initialized, since its receiver
        /// subscribes while it starts.
        /// </summary>
        private void OnCrossPromotionDataFetched(string data)
        {
            if (data == null)
            {
                this.isCrossPromotionDataSettled = true;
            }
            else
            {
                this.crossPromotionDataToPublish = data;
                this.PublishCrossPromotionData();
            }

            this.CheckLaunched();
        }

        private void OnModuleInitialized(string moduleKey)
        {
            if (moduleKey == this.crossPromotionLoader.GetModuleKey())
            {
                DPLogger.Log(logTag, "Cross-promotion initialized.");
                this.isCrossPromotionInitialized = true;
                this.PublishCrossPromotionData();
                this.CheckLaunched();
            }
        }

        private void PublishCrossPromotionData()
        {
            if (this.isCrossPromotionInitialized && this.crossPromotionDataToPublish != null)
            {
                string data = this.crossPromotionDataToPublish;
                this.crossPromotionDataToPublish = null;
                this.isCrossPromotionDataSettled = true;
                DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Publish(data);
            }
        }

        private void OnIAPDataFetched(string data)
        {
            this.isIAPDataFailed = data == null;
            this.CheckLaunched();
        }

        /// <summary>
        /// Called by the store's proxy.
        /// </summary>
        internal void OnIAPModuleInitialized()
        {
            DPLogger.Log(logTag, "Store initialized.");
            this.isIAPInitialized = true;
            this.CheckLaunched();
        }

        /// <summary>
        /// A module counts as ready when it is disabled, its data could not be fetched (the launch
        /// goes on without it), or it reported in (the cross-promotion also having its data).
        /// </summary>
        private void CheckLaunched()
        {
            bool isCrossPromotionReady = !this.runtimeCoreData.crossPromotionInformationData.enabled || this.isCrossPromotionDataSettled;
            bool isIAPReady = !this.runtimeCoreData.iapInformationData.enabled || this.isIAPInitialized || this.isIAPDataFailed;
            if (this.isLaunchPending && isCrossPromotionReady && isIAPReady)
            {
                this.isLaunchPending = false;
                DPLogger.Log(logTag, "Utilities and modules launched.");
                if (this.OnUtilitiesAndModulesLaunched != null)
                {
                    this.OnUtilitiesAndModulesLaunched();
                }
            }
        }

        #endregion

        #region Backend data

        /// <summary>
        /// Hands over the last document fetched for the key, or fetches it when there is none or a
        /// fetch is running or failed. onDone gets null when the fetch fails.
        /// </summary>
        internal void GetModuleData(string dataKey, Action<string> onDone)
        {
            string data;
            if (!this.moduleDataWaiting.ContainsKey(dataKey) && this.moduleData.TryGetValue(dataKey, out data) && data != null)
            {
                onDone(data);
                return;
            }

            this.FetchModuleData(dataKey, onDone);
        }

        /// <summary>
        /// Fetches the key's document through the request queue; a call while a fetch of that key
        /// runs waits for that fetch.
        /// </summary>
        private void FetchModuleData(string dataKey, Action<string> onDone)
        {
            Action<string> waiting;
            bool isRunning = this.moduleDataWaiting.TryGetValue(dataKey, out waiting);
            this.moduleDataWaiting[dataKey] = waiting + onDone;
            if (isRunning)
            {
                return;
            }

            string url = new Uri(this.modulesDataAddress, dataKey + ".json").AbsoluteUri;
            DPBaseWWWRequest request = new DPBaseWWWRequest(url);
            request.OnRequestDone += () =>
            {
                string data = null;
                if (request.HasError())
                {
                    DPLogger.Log(logTag, "Could not fetch " + url + ": " + (request.RequestWWW != null ? request.RequestWWW.error : "timed out"));
                }
                else
                {
                    data = request.RequestWWW.text;
                }

                this.moduleData[dataKey] = data;
                Action<string> done = this.moduleDataWaiting[dataKey];
                this.moduleDataWaiting.Remove(dataKey);
                if (done != null)
                {
                    done(data);
                }
            };
        }

        #endregion

        #region Runtime settings

        private void ReadRuntimeSettings()
        {
            IRuntimeSettingsLoader settings = new DPBaseRuntimeSettingsLoader();
            DPBaseBuildInformationData build = this.runtimeCoreData.buildInformationData;
            build.commitID = ReadSetting(settings, DPBaseRuntimeKeysData.commitID);
            build.unityVerison = ReadSetting(settings, CommonRuntimeSettings.UnityVersion.ToString());
            build.platform = ReadSetting(settings, DPBaseRuntimeKeysData.platform);
            build.bundleVersion = ReadSetting(settings, CommonRuntimeSettings.BundleVersion.ToString());

            DPBaseCrossPromotionInformationData crossPromotion = this.runtimeCoreData.crossPromotionInformationData;
            crossPromotion.enabled = ReadSwitch(settings, DPBaseRuntimeKeysData.crossPromotionEnabled);
            crossPromotion.version = ReadSetting(settings, DPBaseRuntimeKeysData.crossPromotionVersion);
            crossPromotion.apiVersion = ReadSetting(settings, DPBaseRuntimeKeysData.crossPromotionApiVersion);
            Enum.TryParse(ReadSetting(settings, DPBaseRuntimeKeysData.crossPromotionOverlayID), out crossPromotion.OverlayMode);

            this.runtimeCoreData.iapInformationData.enabled = ReadSwitch(settings, DPBaseRuntimeKeysData.iapEnabled);

            Uri programFolder = new Uri(AppContext.BaseDirectory);
            this.modulesDataAddress = new Uri(programFolder, ReadSetting(settings, ModulesDataAddressKey));
        }

        /// <summary>
        /// The setting's value; a missing one is logged and read as empty.
        /// </summary>
        private static string ReadSetting(IRuntimeSettingsLoader settings, string key)
        {
            string value;
            if (!settings.GetValue(key, out value))
            {
                DPLogger.Log(logTag, "Runtime setting missing: " + key);
                return string.Empty;
            }

            return value;
        }

        private static bool ReadSwitch(IRuntimeSettingsLoader settings, string key)
        {
            bool value;
            return bool.TryParse(ReadSetting(settings, key), out value) && value;
        }

        #endregion
    }
}
