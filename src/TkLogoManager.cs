/*
 * Sets the shared logo material's texture to the one configured for the current language. The
 * first entry matching the language wins; if its texture is missing it logs and stops, and if none
 * matches the material keeps its texture.
 */
using UnityEngine;
using DRATEREX.Base.Language;

public class TkLogoManager : MonoBehaviour
{
    [SerializeField]
    private LogoInformation[] logoInformations;
    [SerializeField]
    private Material logoMaterial;

    public void UpdateLogoMaterial()
    {
        DPBaseLanguage language = DPBaseLanguageManager.Instance.Language;
        for (int i = 0; i < logoInformations.Length; i++)
        {
            if (logoInformations[i].TargetLanguage == language)
            {
                if (logoInformations[i].TargetTexture != null)
                {
                    logoMaterial.mainTexture = logoInformations[i].TargetTexture;
                }
                else
                {
                    Debug.Log("No logo texture assigned for " + language.ToString());
                }
                // Stopping at the first match means later entries for the same language are
                // ignored.
                break;
            }
        }
    }

    #region Class
    /// <summary>
    /// Inspector-filled pairing of a language and its logo texture; entries default to English.
    /// </summary>
    [System.Serializable]
    private class LogoInformation
    {
        #region Properties
        public DPBaseLanguage TargetLanguage
        {
            get { return targetLanguage; }
        }

        public Texture2D TargetTexture
        {
            get { return targetTexture; }
        }
        #endregion
        [SerializeField]
        private Texture2D targetTexture;
        [SerializeField]
        private DPBaseLanguage targetLanguage = DPBaseLanguage.English;
    }
    #endregion
}
