/*
 * Keeps a purchasable vehicle locked until its TkIAPObject reports an unlock. Initialise disables
 * touch, hides the driver and makes the bound UI button non-interactive. The unlock handler
 * reverses each of these, unfreezes movement and opens the gate named by gateTarget.
 */
using DG.Tweening;
using UnityEngine;

public class TkIAPVehicle : TkVehicle
{
    TkIAPObject iapObject;
    [SerializeField] protected GateTarget gateTarget = GateTarget.IAP_Tank;

    Tween unlockFenceTween;

    #region INIT
    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        base.Initialise(navigationAgent);
        ToggleTouch(false);
        HideDriver();
        vehicleUIHelper.ToggleBoundUIButtonInteraction(false);

        iapObject = GetComponent<TkIAPObject>();
        // Without a TkIAPObject component nothing subscribes, so the vehicle stays locked.
        if (iapObject != null)
        {
            iapObject.OnUnlock += OnVehicleUnlockedAction;
        }
    }

    // WHEN destroy, clear event on iap object
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClearIAPEvents();
    }
    #endregion INIT
    protected virtual void OnVehicleUnlockedAction()
    {
        // Unsubscribing first means a repeated OnUnlock does not run this handler again.
        ClearIAPEvents();
        ToggleTouch(true);
        vehicleUIHelper.ToggleBoundUIButtonInteraction(true);
        vehicleController.UnFreezeMovement();

        UnlockFence();
        ShowDriver();
    }
    void ClearIAPEvents()
    {
        if (iapObject != null)
        {
            iapObject.OnUnlock -= OnVehicleUnlockedAction;
        }
    }

    #region GATE
    // WHEN unlock, open the gate
    void UnlockFence()
    {
        TkGateManager.Instance.OpenGate(gateTarget, false);
    }
    #endregion GATE

    #region DRIVER
    void HideDriver()
    {
        driver.HideDriver();
    }
    void ShowDriver()
    {
        driver.ShowDriver();
        driver.PlayDriverIdleAnimation();
    }
    #endregion DRIVER
}
