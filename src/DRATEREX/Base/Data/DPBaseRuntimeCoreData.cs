namespace DRATEREX.Base.Data
{
    /// <summary>
    /// What the framework knows about this build and its modules, filled from the runtime settings.
    /// </summary>
    public class DPBaseRuntimeCoreData
    {
        public readonly DPBaseBuildInformationData buildInformationData = new DPBaseBuildInformationData();
        public readonly DPBaseCrossPromotionInformationData crossPromotionInformationData = new DPBaseCrossPromotionInformationData();
        public readonly DPBaseIAPInformationData iapInformationData = new DPBaseIAPInformationData();
    }

    /// <summary>
    /// Shown joined in the about-us information popup.
    /// </summary>
    public class DPBaseBuildInformationData
    {
        public string commitID;
        public string unityVerison;
        public string platform;
        public string bundleVersion;
    }

    /// <summary>
    /// The cross-promotion module sets its own version and API version when it starts.
    /// </summary>
    public class DPBaseCrossPromotionInformationData
    {
        public bool enabled;
        public string version;
        public string apiVersion;
        public OverlayMode OverlayMode;
    }

    public class DPBaseIAPInformationData
    {
        public bool enabled;
    }
}
