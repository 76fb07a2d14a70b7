namespace DRATEREX.CrossPromotion
{
    using System.Collections;
    using DRATEREX.Base;
    using UnityEngine;

    /// <summary>
    /// A module's web page, shown in a web view over the game. Opening it shows the loading overlay
    /// until the page has loaded; without an address, or when the page cannot load, the overlay tells
    /// of a connection problem and its home button leaves. Sits on the module's object.
    /// </summary>
    public abstract class CPUniWebView : MonoBehaviour, IInitializable
    {
        private static readonly string logTag = typeof(CPUniWebView).Name;

        /// <summary>
        /// The frame the page shows in, with the page's close button; active while the page shows.
        /// </summary>
        [SerializeField]
        private GameObject pageFrame;

        protected string urlAddress;

        private UniWebView webView;
        private CPWebViewLoadingOverlay loadingOverlay;
        private Coroutine delayedShow;
        private bool isPageShown;

        /// <summary>
        /// The page's address from the backend data.
        /// </summary>
        public abstract string SetURLAdresssforWebView();

        public virtual void Initialize()
        {
            this.urlAddress = this.SetURLAdresssforWebView();
        }

        /// <summary>
        /// Opens the page, unless it is open already.
        /// </summary>
        public virtual void OnButtonClicked()
        {
            if (this.loadingOverlay != null || this.isPageShown)
            {
                return;
            }

            // The overlay's home button (or the back key) leaves while the page loads.
            this.loadingOverlay = CPWebViewLoadingOverlay.Instance;
            this.loadingOverlay.ShowLoading();
            this.loadingOverlay.OnHideLoading = this.CloseWebView;
            if (string.IsNullOrEmpty(this.urlAddress))
            {
                this.loadingOverlay.ShowConectionProblemPopUp();
                return;
            }

            this.webView = this.gameObject.AddComponent<UniWebView>();
            this.webView.OnLoadComplete += this.OnLoadComplete;
            this.webView.OnReceivedMessage += this.OnMessageReceived;
            this.webView.Load(this.urlAddress);
        }

        public virtual void ShowWebView()
        {
            if (this.webView == null)
            {
                return;
            }

            this.webView.Show(true, UniWebViewTransitionEdge.None, 0.3f);
            this.pageFrame.SetActive(true);
            this.isPageShown = true;
        }

        /// <summary>
        /// Shows the page again after the delay (seconds).
        /// </summary>
        public void ShowWebView(float delay)
        {
            if (this.delayedShow != null)
            {
                this.StopCoroutine(this.delayedShow);
            }

            this.delayedShow = this.StartCoroutine(this.ShowWebViewAfter(delay));
        }

        /// <summary>
        /// A message the page sent (a uniwebview:// address it opened).
        /// </summary>
        public virtual void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            DPLogger.Log(logTag, "Page message: " + message.rawMessage);
        }

        /// <summary>
        /// The page frame's close button.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            this.CloseWebView();
        }

        private void OnLoadComplete(UniWebView view, bool success, string errorMessage)
        {
            if (!success)
            {
                this.loadingOverlay.ShowConectionProblemPopUp();
                return;
            }

            this.loadingOverlay.OnHideLoading = null;
            this.loadingOverlay.HideLoading();
            this.loadingOverlay = null;
            this.ShowWebView();
        }

        private IEnumerator ShowWebViewAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            this.delayedShow = null;
            this.ShowWebView();
        }

        /// <summary>
        /// Closes the page (or its loading) and the module, which then is off the screen.
        /// </summary>
        private void CloseWebView()
        {
            if (this.loadingOverlay != null)
            {
                this.loadingOverlay.OnHideLoading = null;
                this.loadingOverlay = null;
            }

            if (this.delayedShow != null)
            {
                this.StopCoroutine(this.delayedShow);
                this.delayedShow = null;
            }

            if (this.webView != null)
            {
                this.webView.Hide(true, UniWebViewTransitionEdge.None, 0.3f);
                Destroy(this.webView);
                this.webView = null;
            }

            this.isPageShown = false;
            this.pageFrame.SetActive(false);
            this.GetComponent<CPModule>().OnCloseModule();
            CPLoader.SetIsModuleOnScreen = false;
        }

        /// <summary>
        /// The back key closes the shown page, as the web view does on the device.
        /// </summary>
        private void Update()
        {
            if (this.isPageShown && Input.GetKeyDown(KeyCode.Escape))
            {
                this.CloseWebView();
            }
        }
    }
}
