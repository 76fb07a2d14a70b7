/*
 * Shows the settings window through static calls on the one loaded instance, which registers
 * itself on Awake and clears itself on OnDestroy. ShowWindow stores the caller's two callbacks,
 * shows the promotion and reset panels by the framework's panel flags, and draws the switches;
 * HideWindow hides the window and drops the callbacks. A switch press reports the opposite of the
 * module's current status from CPSettingsManager and then redraws every mark from that status.
 * Reset takes two presses: one shows the question, the confirm hides it and calls the reset
 * callback.
 */
using System;
using DRATEREX.Base.GameSettings;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Settings.UI
{
    /// <summary>
    /// The settings window: switches for music, sound and the promotions, and the game's progress
    /// reset, which asks before it resets. The promotion switch and the reset show only when the game
    /// enabled their panels ("ads", "resetgame"). The window reports each change to whoever opened it.
    /// Sits in the CpSettings scene; its buttons call the On...Pressed methods.
    /// </summary>
    public class CPSettingsUIManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the latest Awake; while null, ShowWindow only logs a warning and HideWindow does
        /// nothing.
        /// </summary>
        private static CPSettingsUIManager instance;

        [SerializeField]
        private GameObject window;

        /// <summary>
        /// The marks that show a switch is on.
        /// </summary>
        [SerializeField]
        private GameObject musicOnMark;
        [SerializeField]
        private GameObject sfxOnMark;
        [SerializeField]
        private GameObject promoOnMark;

        [SerializeField]
        private GameObject promoPanel;
        [SerializeField]
        private GameObject resetPanel;
        [SerializeField]
        private GameObject resetQuestion;

        private Action<DPGameSettingsModuleType, bool> onSettingChanged;
        private Action onResetConfirmed;

        public static void ShowWindow(Action<DPGameSettingsModuleType, bool> onSettingChanged, Action onReset)
        {
            if (instance == null)
            {
                Debug.LogWarning("CPSettingsUIManager: no settings window loaded");
                return;
            }

            // Both callbacks are replaced on each ShowWindow, so only the latest opener hears of
            // changes; either may be null, and then its presses report nothing.
            instance.onSettingChanged = onSettingChanged;
            instance.onResetConfirmed = onReset;
            instance.promoPanel.SetActive(DPGameSettingsController.IsUIPanelEnabled("ads"));
            instance.resetPanel.SetActive(DPGameSettingsController.IsUIPanelEnabled("resetgame"));
            // Hidden on every opening so that a question left open before the window was hidden
            // does not reappear.
            instance.resetQuestion.SetActive(false);
            instance.ShowSwitches();
            instance.window.SetActive(true);
        }

        public static void HideWindow()
        {
            if (instance != null)
            {
                instance.window.SetActive(false);
                instance.onSettingChanged = null;
                instance.onResetConfirmed = null;
            }
        }

        public void OnMusicTogglePressed()
        {
            this.Toggle(DPGameSettingsModuleType.MUSIC);
        }

        public void OnSfxTogglePressed()
        {
            this.Toggle(DPGameSettingsModuleType.SFX);
        }

        public void OnPromoTogglePressed()
        {
            this.Toggle(DPGameSettingsModuleType.ADS);
        }

        public void OnResetPressed()
        {
            this.resetQuestion.SetActive(true);
        }

        public void OnResetConfirmPressed()
        {
            this.resetQuestion.SetActive(false);
            if (this.onResetConfirmed != null)
            {
                this.onResetConfirmed();
            }
        }

        public void OnResetCancelPressed()
        {
            this.resetQuestion.SetActive(false);
        }

        private void Toggle(DPGameSettingsModuleType type)
        {
            if (this.onSettingChanged != null)
            {
                // The new value is the negation of the status read now, e.g. music on gives
                // (MUSIC, false); the marks then show whatever CPSettingsManager reports after the
                // callback.
                this.onSettingChanged(type, !CPSettingsManager.GetModuleStatus(type));
            }

            this.ShowSwitches();
        }

        private void ShowSwitches()
        {
            this.musicOnMark.SetActive(CPSettingsManager.GetModuleStatus(DPGameSettingsModuleType.MUSIC));
            this.sfxOnMark.SetActive(CPSettingsManager.GetModuleStatus(DPGameSettingsModuleType.SFX));
            this.promoOnMark.SetActive(CPSettingsManager.GetModuleStatus(DPGameSettingsModuleType.ADS));
        }

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            // Only the registered instance clears the field, so destroying an older copy leaves a
            // newer one reachable.
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
