/*
 * Data loader contract: cache and internet loads both return a promise of a loading result, and
 * forceRefresh defaults to false.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data {
	public interface IIAPDataLoader {
		
		bool HasDataCached {
			get;
		}
		
		IPromise<BackendDataLoadingResult> LoadFromCache ();
		IPromise SaveToCache (IAPBackendData data);
		IPromise<BackendDataLoadingResult> LoadFromInternet (IDPBaseProxy moduleProxy, bool forceRefresh = false);
	}
}
