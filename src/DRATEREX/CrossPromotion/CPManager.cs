/*
 * Runs the cross-promotion feature as a scene singleton. Awake starts the backend data fetch and
 * the module language load. When the language load finishes, each module scene is loaded
 * additively, and the manager counts the modules that report back. Once every module has reported,
 * it initializes them, registers their animation components and publishes a module-initialized
 * event. A parse-finished or settings-change callback then starts a coroutine that waits for those
 * flags and for images before allowing the show animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.Language;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using DRATEREX.Base.GameSettings;

namespace DRATEREX.CrossPromotion
{
    public class CPManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Set in Awake. The static getters below read it without a null check, so they need Awake
        /// to have run first.
        /// </summary>
        public static CPManager instance;
        public string JsonData => jsonData;
        
        [SerializeField] private Camera cpCamera;
        private Scene cpMainScene;
        
        private bool isAllModuleLoaded;
        private bool isModuleLanguageLoaded;
        /// <summary>
        /// Set only after module data has been pushed to the UI and images are loaded, or directly
        /// when settings turn the promotion on.
        /// </summary>
        private bool canAnimatedIn;
        
        /// <summary>
        /// Raised once per LoadModule call. With four modules, InitializeModules runs when the
        /// fourth one reports through OnModuleLoaded.
        /// </summary>
        private int modulesToLoadCount;
        private int modulesLoadedCount;
        
        private CPAnimationManager cpAnimationManager;
        private CrossPromotionStatus crossPromotionStatus = CrossPromotionStatus.Show;

        private List<CPModule> cpModulesList = new List<CPModule>();
        private string jsonData;

        public static bool IsModuleLanguageLoaded()
        {
            return instance.isModuleLanguageLoaded;
        }
        
        public static bool CanAnimatedIn()
        {
            // Both the Show status and the readiness flag must hold, so hiding blocks the
            // animation even after data is ready.
            return instance.crossPromotionStatus == CrossPromotionStatus.Show && instance.canAnimatedIn;
        }

        public static Scene GetCPMainScene()
        {
            return instance.cpMainScene;
        }

        public static bool IsAllModuleLoaded()
        {
            return instance.isAllModuleLoaded;
        }

        public static Camera GetCPCamera()
        {
            return instance.cpCamera;
        }

        /// <summary>
        /// Looks up the component lazily the first time it is needed, and returns null while no
        /// manager exists.
        /// </summary>
        public static CPAnimationManager CPAnimationManager()
        {
            if (instance == null)
            {
                return null;
            }

            if (instance.cpAnimationManager == null)
            {
                instance.cpAnimationManager = instance.GetComponent<CPAnimationManager>();
            }
            
            return instance.cpAnimationManager;
        }
        

        /// <summary>
        /// Modules without a CPAnimationModule component are skipped. The rest are appended to the
        /// animation manager's list each time this runs.
        /// </summary>
        public void RegisterModules()
        {
            foreach (var cpModule in cpModulesList)
            {
                if (cpModule.GetComponent<CPAnimationModule>() != null)
                {
                    cpAnimationManager.AnimationModules.Add(cpModule.GetComponent<CPAnimationModule>());
                }
            }
        }
        
        private void Awake()
        {
            instance = this;
            Initialize();
        }

        private void OnSettingsDataChanged(DPGameSettingsModuleType gameSettingsModuleType)
        {
            // ShowHideCrossPromotion stops all coroutines, so the wait coroutine must be started
            // after it or it would be cancelled at once.
            if (DPGameSettingsController.ShouldShowCrossPromotion())
            {
                canAnimatedIn = true;
                ShowHideCrossPromotion(CrossPromotionStatus.Show);
                StartCoroutine(WaitWithDataForModulesToLoad());
            }
            else
            {
                canAnimatedIn = false;
                ShowHideCrossPromotion(CrossPromotionStatus.Hide);
            }
        }

        public void Initialize()
        {
            // Set version for the current plugin
            DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.version = "0.9.0";
            DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.apiVersion = "1";
            
            // First, CP have to check on backEnd for data, if so then initialize data, otherwise, check for local data
            CPBackendData.Instance.Initialize();
            // The handler keeps the raw payload for JsonData and hands it to CPDataManager for
            // remote initialization.
            CPBackendData.Instance.OnCPReceiveDataFromBackEnd += OnCPReceiveData;
            
            // Taken from this manager's own game object, so it is the scene holding this manager.
            cpMainScene = gameObject.scene;
            DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChanged;

            // Module scenes are loaded only from this callback, so nothing loads until the
            // language data is ready.
            DPBaseLanguageManager.Instance.LoadModuleLanguage("DPCrosspromotion", OnLoadModuleLanguageComplete);
            cpAnimationManager = GetComponent<CPAnimationManager>();
  
        }

        private void OnCPReceiveData(object args)
        {
            jsonData = args.ToString();
            CPDataManager.Instance.InitializeUsingRemoteData(jsonData);
        }
        
        private void InitializeModules()
        {
            // Reads the JSON held by CPBackendData. For example, a module list of a and b becomes
            // a, b and newsModule, and a list that already has newsModule is left unchanged.
            CPDataManager.Instance.Initialize(CPBackendData.Instance.CpJsonData);

            if (CPDataManager.Data != null && !CPDataManager.Data.crosspromotionModules.Contains("newsModule"))
            {
                List<string> stringList = new List<string>();
                stringList = CPDataManager.Data.crosspromotionModules.ToList();
                stringList.Add("newsModule");
                CPDataManager.Data.crosspromotionModules = stringList.ToArray();
            }
            
            foreach (var cpModule in cpModulesList)
            {
                cpModule.Initialize();
            }
            
            // The subscription comes after module initialization, so a parse result only starts
            // the UI coroutine once modules exist.
            CPDataManager.Instance.OnParseDataFinished += OnParseDataFinished;
            RegisterModules();
            isAllModuleLoaded = true;
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish("DPCrosspromotion");
        }

        private void OnLoadModuleLanguageComplete()
        {
            isModuleLanguageLoaded = true;
            LoadModules();
        }

        private void OnParseDataFinished(bool isParseDataFinished)
        {
            if(isParseDataFinished)
            {
                StartCoroutine(WaitWithDataForModulesToLoad());
            }
        }

        /// <summary>
        /// This waits for both loaded flags, then fills the UI of modules that can be shown, plus
        /// CPPromo in every case. It then waits for images before allowing the show animation.
        /// </summary>
        private IEnumerator WaitWithDataForModulesToLoad()
        {
            while (!isAllModuleLoaded || !isModuleLanguageLoaded)
            {
                yield return null;
            }

            foreach (var cpModule in cpModulesList)
            {
                cpModule.CheckIfModuleCanBeShow();
                
                // CPPromo is a special case, which has to be always visible, but will contain data if available
                if (cpModule.canBeShow || cpModule.ModuleType == CPModuleType.CPPromo)
                {
                    cpModule.InitializeBackendDataToUI();
                }
            }
            
            while (!CPDataManager.ImagesHasBeenLoaded)
            {
                yield return null;
            }

            canAnimatedIn = true;
            
            yield return null;
        }

        public void OnModuleLoaded(CPModule module)
        {
            cpModulesList.Add(module);
            modulesLoadedCount ++;
            
            // Compares the list size with the requested count. This relies on every LoadModule
            // call having raised the count before the first async scene load reports back.
            if (cpModulesList.Count == modulesToLoadCount)
            {
                InitializeModules();
            }
        }
        
        private void LoadModule(CPModuleType cpModuleType)
        {
            modulesToLoadCount ++;
            SceneManager.LoadSceneAsync(cpModuleType.ToString(), LoadSceneMode.Additive);
        }

        /// <summary>
        /// Gives four modules, or only AboutUs and Settings in HORIZONTAL_VERTICAL_OVERLAY mode.
        /// </summary>
        private void LoadModules()
        {
            LoadModule(CPModuleType.CPAboutUs);
            LoadModule(CPModuleType.CpSettings);

            if (DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.OverlayMode != OverlayMode.HORIZONTAL_VERTICAL_OVERLAY)
            {
                LoadModule(CPModuleType.CPPromo);
                LoadModule(CPModuleType.CPNews);
            }
        }

        /// <summary>
        /// Show/Hide Cross Promotion GUI.
        /// </summary>
        /// <param name="crossPromotionStatus"></param>
        public void ShowHideCrossPromotion(CrossPromotionStatus crossPromotionStatus)
        {
            // Cancels any pending wait coroutine, so a hide cannot be followed by a delayed
            // permission to animate in.
            StopAllCoroutines();
            switch (crossPromotionStatus)
            {
                case CrossPromotionStatus.Hide:
                    this.crossPromotionStatus = CrossPromotionStatus.Hide;
                    cpAnimationManager.ForceCheckIfAnimationCanBePlayed(CPAnimations.Hide);
                    break;
                case CrossPromotionStatus.Show:
                    this.crossPromotionStatus = CrossPromotionStatus.Show;
                    cpAnimationManager.ForceCheckIfAnimationCanBePlayed(CPAnimations.Show);
                    break;
            }
        }

        private void OnDestroy()
        {
            CPLoader.SetIsModuleOnScreen = false;
            CPController.Disposal();
            cpModulesList.Clear();
            // Handlers on the data singletons are removed only when CPDataManager is still
            // present. The settings handler is removed in every case.
            if (CPDataManager.IsPresent)
            {
                CPBackendData.Instance.OnCPReceiveDataFromBackEnd -= OnCPReceiveData;
                CPDataManager.Instance.OnParseDataFinished -= OnParseDataFinished;
            }

            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingsDataChanged;
        }
    }
}
