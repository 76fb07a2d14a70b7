/*
 * Outcomes of a purchase request. AlreadyPurchasing is 0, so it is the value of an unset result.
 */
namespace DRATEREX.IAP.Base
{
	public enum RequestPurchaseResult
	{
		AlreadyPurchasing,
		AlreadyPurchased,
		NotRegisteredInLocalDatable,
		UnavailableOnStore,
		WillProceedPurchase
	}
}
