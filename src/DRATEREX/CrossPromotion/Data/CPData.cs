using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The backend's cross-promotion document (crosspromotionData), read with JsonUtility. Addresses of
    /// pages and images are absolute, or relative to the program's folder; colors are "#RRGGBB" texts.
    /// The [NonSerialized] members are filled by CPDataManager from them.
    /// </summary>
    [Serializable]
    public class CPData
    {
        /// <summary>
        /// The sections the backend offers: "promotionModule", "newsModule".
        /// </summary>
        public string[] crosspromotionModules = new string[0];
        public CPDataNewsPage newsPage = new CPDataNewsPage();
        public CPDataPromoPage promoPage = new CPDataPromoPage();
        public CPDataAboutUs aboutUs = new CPDataAboutUs();
    }

    [Serializable]
    public class CPDataNewsPage
    {
        public string newsPageURL;
        public string buttonText;
    }

    /// <summary>
    /// The promotion page and the button that opens it, which shows the promoted game's icon.
    /// </summary>
    [Serializable]
    public class CPDataPromoPage
    {
        public string promoPageURL;
        public string buttonText;
        public string buttonImageURL;

        [NonSerialized]
        public Sprite buttonSprite;
    }

    /// <summary>
    /// The parents' about-us page.
    /// </summary>
    [Serializable]
    public class CPDataAboutUs
    {
        public string headerImageTitle;
        public string headerImageURL;
        public string headerBackgroundColorHex;
        public string connectWithPandaTitle;
        public string connectWithPandaDescription;
        public CPDataButton privacyPolicy = new CPDataButton();
        public CPDataButton support = new CPDataButton();
        public CPDataInformation information = new CPDataInformation();
        public List<CPDataSocialLink> socialLinks = new List<CPDataSocialLink>();
        public CPDataLearnMoreAboutBlock learnMoreAboutBlock = new CPDataLearnMoreAboutBlock();
        public CPDataNewsletterBlock newsletterBlock = new CPDataNewsletterBlock();
        public CPDataRateUs rateUsBlock = new CPDataRateUs();
        public CPDataFooter footer = new CPDataFooter();

        /// <summary>
        /// The optional blocks to show, by AboutUsBlockType name ("NewsletterBlock", "RateUsBlock").
        /// </summary>
        public string[] aboutUsBlocks = new string[0];

        [NonSerialized]
        public Sprite headerSprite;
        [NonSerialized]
        public Color32 headerBackgroundColor;
    }

    [Serializable]
    public class CPDataButton
    {
        public string buttonText;
    }

    [Serializable]
    public class CPDataInformation
    {
        public string informationText;
    }

    [Serializable]
    public class CPDataSocialLink
    {
        public string imageURL;
        public string url;

        [NonSerialized]
        public Sprite socialImageSprite;
    }

    [Serializable]
    public class CPDataLearnMoreAboutBlock
    {
        public string learnMoreAboutUsTitle;
        public string learnMoreAboutUsDescription;
        public string learnMoreAboutUsButtonText;
    }

    /// <summary>
    /// What the optional about-us blocks share: a button and two pictures.
    /// </summary>
    [Serializable]
    public class CPDataAboutUsBlock
    {
        public string buttonText;
        public string buttonColorHex;
        public string frontImageURL;
        public string bgImageURL;

        [NonSerialized]
        public Color32 buttonColor;
        [NonSerialized]
        public Sprite frontSprite;
        [NonSerialized]
        public Sprite bgSprite;
    }

    [Serializable]
    public class CPDataNewsletterBlock : CPDataAboutUsBlock
    {
        public string newsletterTitle;
        public string newsletterDescription;
    }

    [Serializable]
    public class CPDataRateUs : CPDataAboutUsBlock
    {
        public string rateUsTitle;
        public string rateUsDescription;
    }

    [Serializable]
    public class CPDataFooter
    {
        public string footerText;
        public string footerBGColorHex;

        [NonSerialized]
        public Color32 footerBGColor;
    }
}
