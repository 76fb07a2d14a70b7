/*
 * Store contract. Setup takes the items for sale and returns nothing; its outcome arrives through
 * OnSetupSucceeded or OnSetupFailed. Purchase and RestorePurchases also report only through their
 * paired events, so subscribe before calling them.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Base
{
	public interface IStore
	{
		event Action OnSetupSucceeded;
		event Action<List<BaseItemData>> OnRestoringSucceeded;
		event Action<RestoreIAPBaseError> OnRestoringFailed;
		event Action<InitializeIAPBaseError> OnSetupFailed;		
		event Action<BaseItemData> OnPurchasingSucceeded;
		event Action<IAPBasePurchaseError> OnPurchasingFailed;
		
		void Setup (List<BaseItemData> itemsSold);
		List<BaseItemData> GetProducts();
		List<BaseItemData> GetBoughtProducts ();
		bool CanPurchase (BaseItemData itemData);
		void Purchase (BaseItemData itemData);
		void RestorePurchases ();	
	}
}
