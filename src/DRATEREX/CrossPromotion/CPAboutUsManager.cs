/*
 * Runs the about-us module: Initialize prepares its canvas and data filler and starts with the
 * page hidden, opening goes through the parents lock, and only the lock's answer callback opens
 * the module and shows the page. Closing, by button or back key, hides the page and clears the
 * on-screen flag.
 */
namespace DRATEREX.CrossPromotion
{
    using System.Collections.Generic;
    using DPParentsLock;
    using DRATEREX.Base;
    using DRATEREX.CrossPromotion.Data;
    using UnityEngine;

    /// <summary>
    /// The parents' about-us module: its button is always there, and opens the page once an adult
    /// passes the parents lock. The page is filled from the backend data.
    /// </summary>
    public class CPAboutUsManager : CPModule
    {
        [SerializeField]
        private GameObject aboutUsPage;

        private CPAboutUsDataManager cpAboutUsDataManager;

        public override void Initialize()
        {
            this.InitializeModuleOrientation();
            this.RegisterCameraToCanvas();
            this.CheckIfModuleCanBeShow();
            // The data filler is read from this.canvas, so the canvas must already be set by the
            // steps above.
            this.cpAboutUsDataManager = this.canvas.GetComponent<CPAboutUsDataManager>();
            this.cpAboutUsDataManager.UpdateCommitID();
            this.aboutUsPage.SetActive(false);
        }

        public override void CheckIfModuleCanBeShow()
        {
            // The button shows whether or not backend data arrived.
            this.canBeShow = true;
        }

        public override void InitializeBackendDataToUI()
        {
            // Without backend data the page keeps the content it was built with.
            if (CPDataManager.Data != null)
            {
                this.cpAboutUsDataManager.FillUIWithBackendData();
            }
        }

        /// <summary>
        /// Asks for the parents lock; the page opens on the right answer.
        /// </summary>
        public override void OnOpenModule()
        {
            // Nothing happens while another framework screen is up, while this module is open, or
            // on a multi-finger touch.
            if (!DPBase.IsOnScreen && !this.IsOpen && CPHelper.SingleInputCheck())
            {
                DPAnalytics.LogEventFlurry(CPAnalyticsEvents.CPAboutUsPageTap);
                DPParentsLockManager.Show(this.OnParentsLockAnswered, true, true, null);
            }
        }

        public override void OnCloseModule()
        {
            this.aboutUsPage.SetActive(false);
            CPLoader.SetIsModuleOnScreen = false;
            base.OnCloseModule();
        }

        private void OnParentsLockAnswered(bool ageVerificationSucceed, Dictionary<string, object> customArguments)
        {
            // A wrong or cancelled answer does nothing, so the module stays closed and off screen.
            if (ageVerificationSucceed)
            {
                base.OnOpenModule();
                CPLoader.SetIsModuleOnScreen = true;
                this.aboutUsPage.SetActive(true);
                DPAnalytics.LogEventFlurry(CPAnalyticsEvents.CPAboutUsPageEnter);
            }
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
