namespace DRATEREX.CrossPromotion
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Guarantees the orientation selector that InitializeModuleOrientation fetches with
    /// GetComponent.
    /// </summary>
    [RequireComponent(typeof(CPModuleOrientationSelector))]
    public abstract class CPModule : MonoBehaviour, IInitializable
    {
        [HideInInspector]
        public Canvas canvas;

        /// <summary>
        /// Determines when a module button will be shown to the user
        ///  If false the module will show a module mascot
        /// </summary>
        [HideInInspector]
        public bool canBeShow;

        /// <summary>
        /// Determines when a module is open at the moment
        /// </summary>
        private bool isOpen;

        private CPModuleOrientationSelector cpModuleOrientationSelector;

        public CPModuleType ModuleType { get; private set; }

        /// <summary>
        /// Is the module open at the moment
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }
        }

        public abstract void Initialize();

        public abstract void InitializeBackendDataToUI();

        /// <summary>
        /// Registers with CPManager.instance during Awake, so that instance must already exist when
        /// any module awakes.
        /// </summary>
        private void Awake()
        {
            CPManager.instance.OnModuleLoaded(this);
        }

        protected void InitializeModuleOrientation()
        {
            this.cpModuleOrientationSelector = this.GetComponent<CPModuleOrientationSelector>();
            this.cpModuleOrientationSelector.Initialize();
        }

        /// <summary>
        /// Register the correct cp camera to the canavs
        /// </summary>
        protected void RegisterCameraToCanvas()
        {
            this.canvas.worldCamera = CPManager.GetCPCamera();
        }

        public virtual void CheckIfModuleCanBeShow()
        {
        }

        /// <summary>
        /// Ignored when the single-input check fails or the module is already open. Opening raises
        /// the CP camera depth from 90 to 95, so it draws after cameras of lower depth.
        /// </summary>
        public virtual void OnOpenModule()
        {
            if (CPHelper.SingleInputCheck())
            {
                if (this.isOpen == true)
                {
                    return;
                }
                else
                {
                    CPManager.GetCPCamera().depth = 95;
                    this.isOpen = true;
                }
            }
        }

        /// <summary>
        /// Restores the CP camera depth to 90, the value an open module raises to 95.
        /// </summary>
        public virtual void OnCloseModule()
        {
            this.isOpen = false;
            CPManager.GetCPCamera().depth = 90;
        }
    }
}
