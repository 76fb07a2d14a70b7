/*
 * Static entry point that forwards the public store calls to one IAPInputProcessor created by
 * Initialize. Before Initialize, every forwarded call does nothing and HasPurchasedItem returns
 * false. Initialize builds the logger, analytics, the input processor (wired to a nullable
 * listener wrapper) and a flow controller, then starts the flow with the current platform. Because
 * the processor receives the wrapper, a listener can be assigned before or after Initialize. The
 * logging switch is remembered so that a ToggleLog made before Initialize still applies to the
 * logger Initialize builds.
 */
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP.Exceptions;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.UI;
using JetBrains.Annotations;

namespace DRATEREX.IAP
{
    public static class IAP
    {
        #region API

        public const string IAPModuleKey = "DPIAP";
        public const int BackendVersion = 1;

        [PublicAPI]
        public static IIAPListener Listener
        {
            // The value goes into the shared wrapper rather than a field, so the processor built
            // in Initialize sees every later assignment; the property has no getter.
            set { IAPNullableListener.Listener = value; }
        }


        [PublicAPI]
        public static void ShowStarterUI()
        {
            if (_iapInputProcessor != null)
                _iapInputProcessor.ShowStarterUI();
        }

        [PublicAPI]
        public static void HideStarterUI()
        {
            if (_iapInputProcessor != null)
                _iapInputProcessor.HideStarterUI();
        }

        [PublicAPI]
        public static void ShowStoreUI([NotNull] string accessPoint)
        {
            if (_iapInputProcessor != null)
                _iapInputProcessor.ShowStoreUI(accessPoint, false);
        }

        [PublicAPI]
        public static void HideStoreUI()
        {
            if (_iapInputProcessor != null)
                _iapInputProcessor.HideStoreUI();
        }

        [PublicAPI]
        public static void PurchaseItem([NotNull] string itemID)
        {
            if (_iapInputProcessor != null)
                _iapInputProcessor.PurchaseItemOutsideOfUI(itemID);
        }

        [PublicAPI]
        public static bool HasPurchasedItem([NotNull] string itemID)
        {
            // Stays false until Initialize has created the processor.
            var hasABought = false;
            if (_iapInputProcessor != null)
                hasABought = _iapInputProcessor.HasPurchasedItem(itemID);

            return hasABought;
        }

        [PublicAPI]
        public static void ToggleLog(bool enabled)
        {
            // Remembered so Initialize can apply the same state to the logger it builds, which
            // replaces the lazily created one.
            _loggerEnabled = enabled;
            Logger.Toggle(enabled);
            Base.Logger.Toggle(enabled);
        }

        #endregion

        #region INTERNAL

        public const string SplashscreenAccessPoint = "Start";

        private static readonly IAPNullableListener IAPNullableListener = new IAPNullableListener();
        private static IAPInputProcessor _iapInputProcessor;
        private static bool _loggerEnabled;

        public static void Initialize([NotNull] IDPBaseProxy moduleProxy)
        {
            // Only the first call builds the objects; every later call logs and throws
            // IAPInitializedException.
            if (_iapInputProcessor == null)
            {
                // Replaces any InternalLogger the getter created earlier, so the saved toggle
                // state is applied again on the next line.
                Logger = ObjectBuilder.BuildLogger();
                Logger.Toggle(_loggerEnabled);
                Logger.Log("Initialize IAP");

                Analytics.Initialize(AssemblyUtility.InstantiateAnalyticEventLogger());

                // The processor must exist before the flow controller is built around it and
                // started.
                _iapInputProcessor = ObjectBuilder.Instance.BuildIAPInputProcessor(IAPNullableListener, moduleProxy);
                var flowCtrl = ObjectBuilder.Instance.BuildFlowCtrl(_iapInputProcessor);
                flowCtrl.Start(BuildChecker.GetPlatform());
            }
            else
            {
                Logger.Log("IAP already Initialized");
                throw new IAPInitializedException();
            }
        }


        public static Overlay.ILogger Logger
        {
            get
            {
                // Lazy creation lets Logger be used before Initialize, for example by ToggleLog.
                if (_logger == null)
                {
                    _logger = new InternalLogger();
                }

                return _logger;
            }
            private set { _logger = value; }
        }

        private static Overlay.ILogger _logger;

        #endregion
    }
}
