using System;
using System.Collections.Generic;
using DRATEREX.Base.Data;
using UnityEngine;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// The texts of each framework module in the player's language, from the tables shipped inside the
    /// main code (DPBaseLanguage.&lt;module key&gt;.&lt;language&gt;.json); a module without a table for the
    /// language uses its English table.
    /// </summary>
    public class DPBaseLanguageManager
    {
        private static DPBaseLanguageManager instance;

        private readonly Dictionary<string, Dictionary<string, string>> moduleTables = new Dictionary<string, Dictionary<string, string>>();

        public static DPBaseLanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DPBaseLanguageManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// The language the texts are shown in: the device's language, English when the game doesn't have it.
        /// </summary>
        public DPBaseLanguage Language
        {
            get
            {
                DPBaseLanguage language;
                return Enum.TryParse(Application.systemLanguage.ToString(), out language) ? language : DPBaseLanguage.English;
            }
        }

        /// <summary>
        /// Loads the module's table (once) and then calls onComplete; a module without a table for the
        /// language is logged and uses its English table; without that too its texts stay as they are.
        /// </summary>
        public void LoadModuleLanguage(string moduleKey, Action onComplete)
        {
            this.GetTable(moduleKey);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// The module's text for the key, loading the module's table if needed.
        /// </summary>
        public bool TryGetText(string moduleKey, string textKey, out string text)
        {
            text = null;
            Dictionary<string, string> table = this.GetTable(moduleKey);
            return table != null && textKey != null && table.TryGetValue(textKey, out text);
        }

        private Dictionary<string, string> GetTable(string moduleKey)
        {
            Dictionary<string, string> table;
            if (!this.moduleTables.TryGetValue(moduleKey, out table))
            {
                string resourceName = "DPBaseLanguage." + moduleKey + "." + this.Language + ".json";
                table = DPBaseKeyValueTable.LoadEmbedded(resourceName);
                if (table == null)
                {
                    DPLogger.Log(typeof(DPBaseLanguageManager).Name, "No text table " + resourceName);
                    table = DPBaseKeyValueTable.LoadEmbedded("DPBaseLanguage." + moduleKey + "." + DPBaseLanguage.English + ".json");
                }

                this.moduleTables[moduleKey] = table;
            }

            return table;
        }
    }
}
