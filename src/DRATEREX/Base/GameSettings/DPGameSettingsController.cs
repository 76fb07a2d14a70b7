using System;
using System.Collections.Generic;
using DRATEREX.Base.GameSettings.Core;
using UnityEngine.Events;

namespace DRATEREX.Base.GameSettings
{
    /// <summary>
    /// The game settings everyone reads: sound, music and the promotion switch, saved between runs.
    /// A change raises OnSettingsDataChangedWithType; a progress reset raises
    /// OnSettingsGameResetProgress and the game clears its own data.
    /// </summary>
    public static class DPGameSettingsController
    {
        private static readonly HashSet<string> enabledUIPanels = new HashSet<string>();

        public static event Action<DPGameSettingsModuleType> OnSettingsDataChangedWithType;

        public static event UnityAction OnSettingsGameResetProgress;

        /// <summary>
        /// Lets the settings screen show an optional panel ("resetgame", "ads").
        /// </summary>
        public static void EnableUIPanel(string panelKey)
        {
            enabledUIPanels.Add(panelKey);
        }

        /// <summary>
        /// Whether the game asked for that optional panel; the settings screen reads it.
        /// </summary>
        public static bool IsUIPanelEnabled(string panelKey)
        {
            return enabledUIPanels.Contains(panelKey);
        }

        /// <summary>
        /// The saved switch for SFX, MUSIC or ADS; false for the types that are not switches.
        /// </summary>
        public static bool GetModuleStatus(DPGameSettingsModuleType type)
        {
            DPGameSettingsSavedData saved = DPGameSettings.Instance.SavedSettings;
            switch (type)
            {
                case DPGameSettingsModuleType.SFX:
                    return saved.sfxEnabled;
                case DPGameSettingsModuleType.MUSIC:
                    return saved.musicEnabled;
                case DPGameSettingsModuleType.ADS:
                    return saved.adsEnabled;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The cross-promotion shows while the promotion switch is on.
        /// </summary>
        public static bool ShouldShowCrossPromotion()
        {
            return GetModuleStatus(DPGameSettingsModuleType.ADS);
        }

        /// <summary>
        /// Saves a switch and raises OnSettingsDataChangedWithType; other types only raise the event.
        /// </summary>
        public static void ChangeModuleState(DPGameSettingsModuleType type, bool enabled)
        {
            DPGameSettingsSavedData saved = DPGameSettings.Instance.SavedSettings;
            switch (type)
            {
                case DPGameSettingsModuleType.SFX:
                    saved.sfxEnabled = enabled;
                    DPGameSettings.Write(type, enabled);
                    break;
                case DPGameSettingsModuleType.MUSIC:
                    saved.musicEnabled = enabled;
                    DPGameSettings.Write(type, enabled);
                    break;
                case DPGameSettingsModuleType.ADS:
                    saved.adsEnabled = enabled;
                    DPGameSettings.Write(type, enabled);
                    break;
            }

            if (OnSettingsDataChangedWithType != null)
            {
                OnSettingsDataChangedWithType(type);
            }
        }

        /// <summary>
        /// Raises OnSettingsGameResetProgress; the settings themselves are kept.
        /// </summary>
        public static void ResetGameProgress()
        {
            if (OnSettingsGameResetProgress != null)
            {
                OnSettingsGameResetProgress();
            }
        }
    }
}
