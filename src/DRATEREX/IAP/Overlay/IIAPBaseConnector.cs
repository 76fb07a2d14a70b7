/*
 * Connector contract. Setup returns a concrete Promise of item data, and PurchaseItem returns a
 * request result at once. Purchase success, purchase failure and restore failure arrive later
 * through events.
 */
using System;
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
	public interface IIAPBaseConnector
	{
		event Action OnRestoreFailed;
		event Action<string> OnPurchaseSucceed;
		event Action<IAPBasePurchaseError> OnPurchaseFailed;

		void SetABTestingID (ABTesting abTesting);
		bool IsSetup { get; }
		List<BaseItemData> GetMostUpdatedData ();
		Promise<List<BaseItemData>> Setup (IAPBackendData iapData);
		RequestPurchaseResult PurchaseItem (string itemID);
		void Restore ();
		bool HasPurchasedItem (string itemID);
	}
}
