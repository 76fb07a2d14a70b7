/*
 * Receives callbacks from the purchase plugin through the IIAPListener interface and re-broadcasts
 * each one on a static action, which TkIAPHelper subscribes to when it is created. Opening the
 * store hides the cross-promotion camera, turns off the main camera and blocks game input. Closing
 * the store reverses all three steps before the new state is broadcast.
 */
using DG.Tweening;
using UnityEngine;
using DRATEREX.Base;
using DRATEREX.CrossPromotion;
using DRATEREX.IAP;
using ZenvoRix;

public class TKIAPListener : IIAPListener
{
    public static System.Action OnSetupCompleted;
    public static System.Action<bool> OnToggleStoreUI;
    public static System.Action<string> OnItemBought;

    private const string IntroSceneName = "start";

    /// <summary>
    /// Cached on the first disable, because Camera.main only returns enabled cameras and could not
    /// find this one again once it is turned off.
    /// </summary>
    private Camera _mainCamera;

    public void DoSetupCompleted()
    {
        SendOnSetupCompleted();
    }

    public void DoToggleStoreUI(bool isOpen)
    {
        if (isOpen)
        {
            HideCrosspromotion();
            DisableMainCamera();
            DisableInteraction();
        }
        else
        {
            ShowCrosspromotion();
            EnableMainCamera();
            EnableInteraction();
        }

        // Listeners hear about the new state only after the camera, overlay and input changes have
        // been applied.
        SendOnToggleStoreUI(isOpen);
    }

    public void DoItemBought(string ID)
    {
        SendOnItemBought(ID);
    }

    private void DisableMainCamera()
    {
        if (_mainCamera == null)
        {
            _mainCamera = Camera.main;
        }
        _mainCamera.enabled = false;
    }

    private void EnableMainCamera()
    {
        // If the store closes without having been opened through this listener, no camera was
        // cached and nothing is re-enabled.
        if (_mainCamera != null)
        {
            _mainCamera.enabled = true;
        }
    }

    private static void HideCrosspromotion()
    {
        var CPOverlay = CPManager.GetCPCamera();
        if (CPOverlay != null)
        {
            CPOverlay.gameObject.SetActive(false);
        }
    }

    private static void ShowCrosspromotion()
    {
        var CPOverlay = CPManager.GetCPCamera();
        if (CPOverlay != null)
        {
            CPOverlay.gameObject.SetActive(true);
        }
    }

    private static void SendOnItemBought(string id)
    {
        if (OnItemBought != null)
        {
            OnItemBought(id);
        }
    }

    public void SendOnToggleStoreUI(bool isOpen)
    {
        if (OnToggleStoreUI != null)
        {
            OnToggleStoreUI(isOpen);
        }
    }

    public void SendOnSetupCompleted()
    {
        if (OnSetupCompleted != null)
        {
            OnSetupCompleted();
        }
    }

    private static void DisableInteraction()
    {
        DPInput.Instance.DisableInput();
    }

    private static void EnableInteraction()
    {
        DPInput.Instance.EnableInput();
    }
}
