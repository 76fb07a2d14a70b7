/*
 * String constants naming runtime setting keys, grouped as build info, in-app purchase,
 * advertisement, cross promotion, analytics and interstitial. Each const value is inlined wherever
 * it is used, so a changed string takes effect only in code that is rebuilt. Data already stored
 * under the old string is no longer found by the new key.
 */
namespace DRATEREX.Base.Data {
    public static class DPBaseRuntimeKeysData {
		public const string commitID    = "commitID";
        public const string platform = "platform";
        public const string planName = "planName";
        
        public const string iapEnabled = "iapEnabled";
        public const string iapVersion = "iapVersion";
        public const string iapApiVersion = "iapApiVersion";

        public const string advertismentEnabled = "advertismentEnabled";
        public const string advertismentVersion = "advertismentVersion";
        
        /// <summary>
        /// The key is the string value, not the member name. This value is all-lowercase
        /// 'crosspromotion', unlike crossPromotionApiVersion below, and lookups must match it
        /// exactly.
        /// </summary>
        public const string crossPromotionEnabled = "crosspromotionEnabled";
        public const string crossPromotionVersion = "crosspromotionVersion";
        public const string crossPromotionApiVersion = "crossPromotionApiVersion";
        public const string crossPromotionOverlayID = "crossPromotionOverlayID";
              
        public const string analyticsEnabled = "analyticsEnabled";
        public const string analyticsVersion = "analyticsVersion";
		public const string analyticsFlurryEnabled = "analyticsFlurryEnabled";
		public const string analyticsLocalyticsEnabled = "analyticsLocalyticsEnabled";
		public const string analyticsLocalyticPushNotificationEnabled = "analyticsLocalyticPushNotificationEnabled";
		public const string analyticsKeyFlurry = "analyticsKeyFlurry";
		public const string analyticsKeyLocalytics = "analyticsKeyLocalytics";

        public const string interstitialEnabled = "interstitialEnabled";
        public const string interstitialVersion = "interstitialVersion";
        public const string interstitialApiVersion = "interstitialApiVersion";
    }
}
