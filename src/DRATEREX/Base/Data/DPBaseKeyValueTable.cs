using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DRATEREX.Base.Data
{
    /// <summary>
    /// A table of texts by key, as the framework ships them inside the main code (runtime settings,
    /// language tables): JSON of the form {"entries":[{"key":"...","value":"..."}]}.
    /// </summary>
    [Serializable]
    internal class DPBaseKeyValueTable
    {
        public DPBaseKeyValue[] entries;

        /// <summary>
        /// Reads the table embedded in this assembly under the resource name, or null when there is
        /// none. A key given twice keeps its last value.
        /// </summary>
        public static Dictionary<string, string> LoadEmbedded(string resourceName)
        {
            using (Stream stream = typeof(DPBaseKeyValueTable).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }

                string json = new StreamReader(stream).ReadToEnd();
                Dictionary<string, string> table = new Dictionary<string, string>();
                DPBaseKeyValueTable read = JsonUtility.FromJson<DPBaseKeyValueTable>(json);
                foreach (DPBaseKeyValue entry in read.entries ?? new DPBaseKeyValue[0])
                {
                    table[entry.key] = entry.value;
                }

                return table;
            }
        }
    }

    [Serializable]
    internal class DPBaseKeyValue
    {
        public string key;
        public string value;
    }
}
