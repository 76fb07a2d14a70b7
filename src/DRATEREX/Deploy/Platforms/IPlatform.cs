namespace DRATEREX.Deploy.Platforms
{
    /// <summary>
    /// The platform a build runs on (store, device family); the modules pass it along to their parts.
    /// </summary>
    public interface IPlatform
    {
    }
}
