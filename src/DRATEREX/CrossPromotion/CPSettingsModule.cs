namespace DRATEREX.CrossPromotion
{
    using DRATEREX.Base;
    using UnityEngine;

    /// <summary>
    /// The settings module of the CpSettings scene: its button, always there, opens the settings window.
    /// It has no backend data.
    /// </summary>
    public class CPSettingsModule : CPModule
    {
        public override void Initialize()
        {
            this.InitializeModuleOrientation();
            this.RegisterCameraToCanvas();
            this.CheckIfModuleCanBeShow();
        }

        public override void CheckIfModuleCanBeShow()
        {
            this.canBeShow = true;
        }

        public override void InitializeBackendDataToUI()
        {
        }

        public override void OnOpenModule()
        {
            if (!DPBase.IsOnScreen && !this.IsOpen)
            {
                base.OnOpenModule();
                if (this.IsOpen)
                {
                    CPLoader.SetIsModuleOnScreen = true;
                    CPSettingsManager.ShowSettings();
                }
            }
        }

        /// <summary>
        /// Closes the window; its close button and the back key call this.
        /// </summary>
        public override void OnCloseModule()
        {
            CPSettingsManager.HideSettings();
            CPLoader.SetIsModuleOnScreen = false;
            base.OnCloseModule();
        }

        private void Update()
        {
            if (this.IsOpen && Input.GetKeyDown(KeyCode.Escape))
            {
                this.OnCloseModule();
            }
        }
    }
}
