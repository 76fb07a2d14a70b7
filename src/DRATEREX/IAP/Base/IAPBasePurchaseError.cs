using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
	/// <summary>
	/// Describes errors that triggers unity's PurchaseFailed function.
	/// </summary>
	public enum IAPBasePurchaseError
	{
		/// <summary>
		/// None = 0 is the default value.
		/// </summary>
		None = 0,
		Unknown,
		IAPUnavailable,
		ExistingPurchasePending,
		ItemUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined
	}
}
