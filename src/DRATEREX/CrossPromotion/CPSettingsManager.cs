/*
 * Gives the cross promotion code a static entry point to game settings. It opens and hides the
 * settings window, reports and changes module states, and resets progress, forwarding each to
 * DPGameSettingsController and logging analytics events. A single instance is created lazily on
 * its own GameObject, which survives scene loads. Its private methods are handed to the settings
 * window as callbacks, which run when the user toggles a module or confirms a reset.
 */
using UnityEngine;
using DRATEREX.CrossPromotion.Events;
using DRATEREX.CrossPromotion.Settings.UI;
using DRATEREX.Base;
using DRATEREX.Base.SoundManager;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;
using System;
using System.Collections.Generic;

namespace DRATEREX.CrossPromotion
{
	public class CPSettingsManager : MonoBehaviour
	{
		private static CPSettingsManager instance;
		private string settingsKey;

		public static bool IsPresent
		{
			get
			{
				// Checks for the instance without creating it, unlike Instance.
				return instance != null;
			}
		}

		public static CPSettingsManager Instance
		{
			get
			{
				return GetInstance();
			}
		}

		private static CPSettingsManager GetInstance()
		{
			if(instance == null )
			{
				// Builds a GameObject named after the class and keeps it across scene loads, so
				// later calls return the same object.
				instance = new GameObject(typeof(CPSettingsManager).Name).AddComponent<CPSettingsManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}

		public static bool GetModuleStatus(DPGameSettingsModuleType type)
		{
			return GetInstance().GetModuleState(type);
		}

		public static void ShowSettings()
		{
            DPAnalytics.LogEventFlurry("Settings_Enter");
            // The window receives the instance's handlers, so toggles and resets made in it go
            // through OnSettingModuleHasChanged and OnResetProgressConfirmed.
            CPSettingsUIManager.ShowWindow(GetInstance().OnSettingModuleHasChanged,
				GetInstance().OnResetProgressConfirmed);
		}

		public static void HideSettings()
		{
			CPSettingsUIManager.HideWindow();
		}
        /// <summary>
        /// This method strictly checked the dp settings. If cp not enabled then it will override to false.
        /// </summary>
        /// <returns><c>true</c> if this instance should show cross promotion; otherwise, <c>false</c>.</returns>
        public static bool ShouldShowCrossPromotion()
        {
            return DPGameSettingsController.ShouldShowCrossPromotion();
        }

		private bool GetModuleState(DPGameSettingsModuleType type)
		{
			switch(type)
			{
			case DPGameSettingsModuleType.ADS:
				return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS);
            case DPGameSettingsModuleType.MUSIC:
                return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC);
            case DPGameSettingsModuleType.SFX:
                return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.SFX);
			default:
				// Only ADS, MUSIC and SFX are handled as booleans here. Any other type returns
				// false, and the error is logged in debug builds only.
				if(Debug.isDebugBuild)
				{
					Debug.LogError(this + " - Type is not used as boolean: " + type.ToString());
				}
				return false;
			}
		}

		private void OnSettingModuleHasChanged(DPGameSettingsModuleType type, bool newState)
		{
            switch (type)
            {
                case DPGameSettingsModuleType.ADS:
                    {
                        string analyticEventName = "Settings_PromoTap";
                        Dictionary<string, string> dicParameters = new Dictionary<string, string>();
                        // The logged status is read from saved settings before the change is
                        // applied, written as 1 for true and 0 for false.
                        dicParameters.Add("OnOffStatus", Convert.ToInt32(DPGameSettings.Instance.SavedSettings.adsEnabled).ToString());
                        DPAnalytics.LogEventFlurry(analyticEventName, dicParameters);
                    }
                    DPGameSettingsController.ChangeModuleState(type, newState);
                    break;
                case DPGameSettingsModuleType.MUSIC:
                    DPGameSettingsController.ChangeModuleState(type, newState);
                    break;

                case DPGameSettingsModuleType.SFX:
                    DPGameSettingsController.ChangeModuleState(type, newState);
                    break;
                // Every type, listed or not, ends in the same ChangeModuleState call, and ADS only
                // adds the analytics event first.
                default:
                    DPGameSettingsController.ChangeModuleState(type, newState);
                    break;
            }
		}

		private void OnResetProgressConfirmed()
		{
            DPAnalytics.LogEventFlurry("Settings_ResetData");
			DPGameSettingsController.ResetGameProgress();
		}

	}
}
