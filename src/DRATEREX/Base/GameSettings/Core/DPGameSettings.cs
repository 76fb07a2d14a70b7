using UnityEngine;

namespace DRATEREX.Base.GameSettings.Core
{
    /// <summary>
    /// The player's saved game settings, read from PlayerPrefs on first use; DPGameSettingsController
    /// changes and saves them.
    /// </summary>
    public class DPGameSettings
    {
        private const string PrefsKeyPrefix = "DPGameSettings.";

        private static DPGameSettings instance;

        private readonly DPGameSettingsSavedData savedSettings;

        private DPGameSettings()
        {
            this.savedSettings = new DPGameSettingsSavedData
            {
                sfxEnabled = Read(DPGameSettingsModuleType.SFX),
                musicEnabled = Read(DPGameSettingsModuleType.MUSIC),
                adsEnabled = Read(DPGameSettingsModuleType.ADS),
            };
        }

        public static DPGameSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DPGameSettings();
                }

                return instance;
            }
        }

        public DPGameSettingsSavedData SavedSettings
        {
            get
            {
                return this.savedSettings;
            }
        }

        /// <summary>
        /// Writes one switch to PlayerPrefs and saves them.
        /// </summary>
        internal static void Write(DPGameSettingsModuleType type, bool enabled)
        {
            PlayerPrefs.SetInt(PrefsKeyPrefix + type, enabled ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Every switch is on until the player turns it off.
        /// </summary>
        private static bool Read(DPGameSettingsModuleType type)
        {
            return PlayerPrefs.GetInt(PrefsKeyPrefix + type, 1) == 1;
        }
    }

    /// <summary>
    /// The on/off switches of the settings screen; adsEnabled is the promotion switch.
    /// </summary>
    public class DPGameSettingsSavedData
    {
        public bool sfxEnabled;
        public bool musicEnabled;
        public bool adsEnabled;
    }
}
