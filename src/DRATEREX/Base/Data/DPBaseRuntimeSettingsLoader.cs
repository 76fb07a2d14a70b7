using System.Collections.Generic;
using DRATEREX.Deploy.Runtime;

namespace DRATEREX.Base.Data
{
    /// <summary>
    /// The runtime settings the build ships with (DPBaseRuntimeSettings.json, embedded in the main
    /// code): which modules are on, their versions, the build's information and the address of the
    /// backend.
    /// </summary>
    public class DPBaseRuntimeSettingsLoader : IRuntimeSettingsLoader
    {
        public const string ResourceName = "DPBaseRuntimeSettings.json";

        private readonly Dictionary<string, string> values;

        public DPBaseRuntimeSettingsLoader()
        {
            this.values = DPBaseKeyValueTable.LoadEmbedded(ResourceName) ?? new Dictionary<string, string>();
        }

        public bool GetValue(string key, out string value)
        {
            return this.values.TryGetValue(key, out value);
        }
    }
}
