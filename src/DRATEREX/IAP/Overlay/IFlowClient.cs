/*
 * Receives the steps of a loading flow: UI loaded, module initialized, cached or downloaded
 * backend data, server unreachable, and base setup success or failure. It also exposes the proxy
 * it works through. DoModuleInitialized's A/B group defaults to None.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay
{
	public interface IFlowClient
	{
		void DoUILoaded (IAPViews views, IPlatform platform);
		void DoModuleInitialized (ABTesting currentABTesting = ABTesting.None);
		void DoCachedBackendDataLoaded (IAPBackendData data);
		void DoCannotConnectBackendServer ();
		void DoBackendDataDownloaded (IAPBackendData data);
		void DoIAPBaseSetupSucceeded (IAPBackendData data);
		void DoIAPBaseSetupFailed (InitializeIAPBaseError error);
		IDPBaseProxy DPBaseProxy { get; }
	}
}
