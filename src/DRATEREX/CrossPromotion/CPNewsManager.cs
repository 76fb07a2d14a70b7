/*
 * Runs the news page of the cross promotion. It decides from backend data and game settings
 * whether the module may be shown, fills its canvas from the backend, plays the intro animation,
 * opens the news web view and logs analytics. Initialize subscribes to settings changes so that
 * visibility is checked again after any change. It then looks up the data manager on the canvas
 * that InitializeBackendDataToUI needs. A private state gates the Escape handling in Update:
 * OpenCPNewsWebView sets it to Open and OnCloseModule sets it back to Closed.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.Base;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;

namespace DRATEREX.CrossPromotion
{
    public class CPNewsManager : CPModule
    {
        /// <summary>
        /// Taken from the canvas in Initialize, and InitializeBackendDataToUI dereferences it, so
        /// Initialize must run first.
        /// </summary>
        private CPNewsDataManager cpNewsDataManager;

        [SerializeField] private CPNewsUniWebView cpUniWebNewsView;


        private CPNewsState cpNewsState = CPNewsState.Closed; //Set News State Default is Closed

        public override void Initialize()
        {
            // The handler ignores which setting changed and reruns the visibility check for every
            // change.
            DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChanged;
            InitializeModuleOrientation();
            RegisterCameraToCanvas();
            CheckIfModuleCanBeShow();
            cpNewsDataManager = canvas.GetComponent<CPNewsDataManager>();
        }

        void OnSettingsDataChanged(DPGameSettingsModuleType gameSettingsModuleType)
        {
            CheckIfModuleCanBeShow();
        }

        public override void CheckIfModuleCanBeShow()
        {
            // When no data is loaded yet, canBeShow keeps whatever value it had before.
            if (CrossPromotion.Data.CPDataManager.Data != null)
            {
                canBeShow = false;
                foreach (var l_key in CrossPromotion.Data.CPDataManager.Data.crosspromotionModules)
                {
                    // Showing needs a newsModule entry and cross promotion enabled, and local
                    // backend data keeps it hidden. Example: entries promotionModule and
                    // newsModule with settings on and remote data give true. With no newsModule
                    // entry the loop ends and the value stays false.
                    if (l_key == "newsModule" && CPSettingsManager.ShouldShowCrossPromotion())
                    {
                        if (!CPBackendData.Instance.IsLocalBackendData)
                        {
                            canBeShow = true;
                        }
                        else
                        {
                            canBeShow = false;
                        }
                        break;
                    }
                }
            }
        }

        //Set News Popup State
        void SetPageState(CPNewsState state)
        {
            cpNewsState = state;
        }

        //Used to Open Web View when button is touched
        public void OpenCPNewsWebView()
        {
            if (cpNewsState == CPNewsState.Closed)
            {
                //if News popup stats is Closed make it Open
                SetPageState(CPNewsState.Open);
            }
        }
        // Group close by message from UI
        public void OnClosePopUpMessage()
        {
            DPAnalytics.LogEventFlurry("NewsPopup_Closed");
        }


        public override void InitializeBackendDataToUI()
        {

            // The web view only gets its URL from remote data, but the data manager fills the UI
            // in either case.
            if (!CPBackendData.Instance.IsLocalBackendData)
            {
                cpUniWebNewsView.Initialize();
            }

            cpNewsDataManager.FillUIWithBackendData();
            // Animating in needs all three: the animation manager allows it, cross promotion is
            // enabled and the data is remote.
            if(CPManager.CPAnimationManager().CanAnimatedIn)
            {
                if(CPSettingsManager.ShouldShowCrossPromotion())
                {
                    if(!CPBackendData.Instance.IsLocalBackendData)
                    {
                        GetComponent<CPAnimationModule>().PlayAnimation(CPAnimations.AnimateIn);
                    }
                }
            }
        }

        public override void OnOpenModule()
        {
            // Opening is skipped while DPBase reports that something is already on screen.
            if (!DPBase.IsOnScreen)
            {
                CPLoader.SetIsModuleOnScreen = true;
                base.OnOpenModule();
                cpUniWebNewsView.OnButtonClicked();
                DPAnalytics.LogEventFlurry("NewsPage_Enter");
            }
        }

        public override void OnCloseModule()
        {
            cpNewsState = CPNewsState.Closed;
            base.OnCloseModule();
        }

        //close if pressing back
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Back closes the module only when the state is Open, so after OnCloseModule a
                // second press does nothing.
                if (cpNewsState == CPNewsState.Open)
                {
                    OnCloseModule();
                }
            }
        }
        /// <summary>
        /// Internal Enum to decribe the states of the news popup
        /// </summary>
        private enum CPNewsState
        {
            Open = 0,
            Closed = 1,
            OpeningOrClosing = 2,
        }
    }

}
