/*
 * String event names for analytics, each prefixed 'IAP_'. They are compile-time constants, so
 * changing a value changes the event name that is logged.
 */
namespace DRATEREX.IAP.Overlay
{
	public static class AnalyticEvents
	{
		public const string Enter = "IAP_Enter";
		public const string BigBuyTap = "IAP_BigBuyTap";
		public const string SmallBuyTap = "IAP_SmallBuyTap";
		public const string BigVideoTap = "IAP_BigVideoTap";
		public const string SmallVideoTap = "IAP_SmallVideoTap";
		public const string PurchaseScreenShown = "IAP_PurchaseScreenShown";
		public const string PurchaseResult = "IAP_PurchaseResult";
	}
}
