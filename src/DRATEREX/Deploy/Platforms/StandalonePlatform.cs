namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// A desktop build, with no app store of its own.
    /// </summary>
    public sealed class StandalonePlatform : IPlatform
    {
    }
}
