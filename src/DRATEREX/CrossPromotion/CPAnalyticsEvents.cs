/*
 * Holds the event names that the cross-promotion screens send to analytics, grouped by page: news,
 * cross-promo store, about-us and settings. Each constant's value is the name that gets sent, so
 * renaming a constant is harmless but changing a value changes the recorded event.
 */
namespace DRATEREX.CrossPromotion
{
    public class CPAnalyticsEvents
    {
        public const string CPNewsPageEnter = "NewsPage_Enter";

        public const string CPNewsPageVideoTap = "NewsPage_VideoTap";

        /// <summary>
        /// The value uses the NewsPopup prefix, not NewsPage like the constants around it.
        /// </summary>
        public const string CPNewsPagePopupClosed = "NewsPopup_Closed";

        public const string CPNewsPageLinkTap = "NewsPageLinkTap";

        public const string CPPromoPageEnter = "CrossPromo_Enter";

        public const string CPPromoPageFeatureBuyTap = "CrossPromo_FeatureBuyTap";

        public const string CPPromoPageNormalBuyTap = "CrossPromo_NormalBuyTap";

        public const string CPPromoPageFeatureVideoTap = "CrossPromo_FeatureVideoTap";

        public const string CPPromoPageNormalVideoTap = "CrossPromo_NormalVideoTap";

        public const string CPPromoPageNewsletterTap = "CrossPromo_NewsletterTap";

        /// <summary>
        /// The about-us constants send names with the Parents prefix, not AboutUs.
        /// </summary>
        public const string CPAboutUsPageTap = "Parents_Tap";

        public const string CPAboutUsPageEnter = "Parents_Enter";

        public const string CPAboutUsPagePrivacyPolicyTap = "Parents_PrivacyPolicyTap";

        public const string CPAboutUsPageSupportTap = "Parents_SupportTap";

        public const string CPAboutUsPageGameInfoTap = "Parents_GameInfoTap";

        /// <summary>
        /// This is sent as ExpandTextTap, although the constant is named LearnMore.
        /// </summary>
        public const string CPAboutUsPageLearnMoreTap = "Parents_ExpandTextTap";

        public const string CPAboutUsPageRateUsTap = "Parents_RateUsTap";

        public const string CPAboutUsPageNewsletterTap = "Parents_NewsletterTap";

        public const string CPSettingsPageEnter = "Settings_Enter";

        public const string CPSettingsPagePromoSwitch = "Settings_PromoTap";

        public const string CPSettingsPageResetData = "Settings_ResetData";
    }
}
