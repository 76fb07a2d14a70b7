/*
 * Localizes text through the base Start only when the text should not come from backend data.
 */
namespace DRATEREX.CrossPromotion
{
    using UnityEngine;
    using UnityEngine.UI;
    using DRATEREX.Base.Language;

    public class DPBaseLanguageTextSnippetCrossPromotion : DPBaseLanguageTextSnippet
    {
        public bool alwaysLocalized = false;

        protected override void Start()
        {
            // Base Start runs when alwaysLocalized is set, when no JSON is cached, or when the
            // cached JSON is local. Text backed by backend data is left as it is.
            if (CPBackendData.Instance.CpJsonData == null && this.alwaysLocalized == false 
                || CPBackendData.Instance.IsLocalBackendData == true && this.alwaysLocalized == false)
            {
                base.Start();
            }
            else if (this.alwaysLocalized == true)
            {
                base.Start();
            }
        }

        protected override string GetModuleKey()
        {
            return "DPCrosspromotion";
        }
    }
}
