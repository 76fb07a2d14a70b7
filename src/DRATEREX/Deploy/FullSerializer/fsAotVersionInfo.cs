namespace DRATEREX.Deploy.FullSerializer
{
    /// <summary>
    /// The version an AOT converter was generated for; only the converter interface names it.
    /// </summary>
    public struct fsAotVersionInfo
    {
    }
}
