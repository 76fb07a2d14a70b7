/*
 * String keys for the cross promotion, IAP and interstitial module data; lookups match these exact
 * string values.
 */
namespace DRATEREX.Base.ModulesDataServicers {
    public static class DPModulesDataServicesKeys {
        public const string crossPromotionData = "crosspromotionData";
        public const string iapData            = "iapData";
        public const string interstitialData   = "interstitialData";
    }
}
