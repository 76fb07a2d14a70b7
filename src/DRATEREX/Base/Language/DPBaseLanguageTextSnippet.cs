using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// Puts the text under textKey from its module's table into the Text on the same object, on Start.
    /// A key the table lacks leaves the Text as it is.
    /// </summary>
    public abstract class DPBaseLanguageTextSnippet : MonoBehaviour
    {
        /// <summary>
        /// The key of the text in the module's table.
        /// </summary>
        public string textKey;

        protected virtual void Start()
        {
            Text label = this.GetComponent<Text>();
            string text;
            if (label != null && DPBaseLanguageManager.Instance.TryGetText(this.GetModuleKey(), this.textKey, out text))
            {
                label.text = text;
            }
        }

        /// <summary>
        /// The module whose table holds the text.
        /// </summary>
        protected abstract string GetModuleKey();
    }
}
