/*
 * Controls the cross promotion module: it decides when the module may be shown, passes backend
 * data to its web view and data manager, opens the promo web view with analytics and closes on the
 * back key. Initialize subscribes to settings changes so that each change reruns the visibility
 * check. It also caches the data manager that InitializeBackendDataToUI uses.
 */
using UnityEngine;
using DRATEREX.Base;
using UnityEngine.UI;
using DPParentsLock;

namespace DRATEREX.CrossPromotion
{
    public class CPPromoManager : CPModule
    {
        [SerializeField] private CPPromoUniWebView cpPromoUniWebView;
        private CPPromoDataManager cpPromoDataManager;

        public override void Initialize()
        {
            DRATEREX.Base.GameSettings.DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChanged;
            CheckIfModuleCanBeShow();
            InitializeModuleOrientation();
            RegisterCameraToCanvas();
            cpPromoDataManager = canvas.GetComponent<CPPromoDataManager>();
        }

        void OnSettingsDataChanged(DRATEREX.Base.GameSettings.DPGameSettingsModuleType gameSettingsModuleType)
        {
            CheckIfModuleCanBeShow();
        }

        public override void InitializeBackendDataToUI()
        {
            // Local data leaves the web view without a URL, but the UI is still filled.
            if (!CPBackendData.Instance.IsLocalBackendData)
            {
                cpPromoUniWebView.Initialize();
            }
            cpPromoDataManager.FillUIWithBackendData();
        }

        public override void CheckIfModuleCanBeShow()
        {
            // Unlike the news module, missing backend data still allows showing as long as cross
            // promotion is enabled. When data is present, a promotionModule entry is required.
            canBeShow = false;

            if (CPSettingsManager.ShouldShowCrossPromotion())
            {
                if (CrossPromotion.Data.CPDataManager.Data != null)
                {
                    foreach (var l_key in CrossPromotion.Data.CPDataManager.Data.crosspromotionModules)
                    {
                        if (l_key == "promotionModule")
                        {
                            canBeShow = true;
                            break;
                        }
                    }
                }
                else if (CrossPromotion.Data.CPDataManager.Data == null)
                {
                    canBeShow = true;
                }
            }
            else
            {
                canBeShow = false;
            }
        }

        public override void OnOpenModule()
        {
            if (!DPBase.IsOnScreen)
            {
                base.OnOpenModule();
                CPLoader.SetIsModuleOnScreen = true;
                cpPromoUniWebView.OnButtonClicked();
                DPAnalytics.LogEventFlurry("CrossPromo_Enter");
            }
        }

        public override void OnCloseModule()
        {
            // Closing acts only while DPBase reports something on screen, so Update can forward
            // every Escape press without its own state check.
            if(DPBase.IsOnScreen)
            {
                base.OnCloseModule();
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseModule();
            }
        }

    }
}
