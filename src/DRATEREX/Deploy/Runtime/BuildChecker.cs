using DRATEREX.Deploy.Platforms;

namespace DRATEREX.Deploy.Runtime
{
    /// <summary>
    /// Tells which platform this build was made for.
    /// </summary>
    public static class BuildChecker
    {
        private static readonly IPlatform platform = new StandalonePlatform();

        /// <summary>
        /// The same instance on every call.
        /// </summary>
        public static IPlatform GetPlatform()
        {
            return platform;
        }
    }
}
