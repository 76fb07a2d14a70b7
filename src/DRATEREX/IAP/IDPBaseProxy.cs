/*
 * Contract between a module and its host: signal initialization, record the A/B group and
 * on-screen state, and supply fetched string data through a promise.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP
{
	public interface IDPBaseProxy
	{
		void DoModuleInitialized ();
		void SetBackendVersionRequested ();
		void SetABTesting (ABTesting abTesting);
		bool IsScreenBusy ();
		void SetModuleOnScreen (bool onScreen);
		IPromise<string> GetFetchedData ();
	}
}
