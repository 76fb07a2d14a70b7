/*
 * Final tutorial step, for the crane. On start it marks the tutorial finished in the data manager
 * and turns off the tutorial UI: the mask, the hint finger and the vehicle selection panel. It
 * then calls OnCameraMovedToTarget and ReturnToPreviousTarget directly, in that order and within
 * the same call. Those two re-enable the tutorial animals, every map vehicle, the switch buttons,
 * the back button, the IAP coins and the map collider before FinishState. On finish it only
 * restores the default camera speed.
 */
using UnityEngine;

public class TkGameStatePostTutorial : TkTutorialGameState
{
    private TkTutoriaPostTutorialStateHelper postTutorialStateHelper;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // Set before base.InitialiseState runs, so the crane type is already in place during base
        // initialisation.
        stateVehicleType = TkVehicleType.Crane;
        // The as-cast yields null if the supplied helper is of any other type.
        postTutorialStateHelper = stateHelper as TkTutoriaPostTutorialStateHelper;
        base.InitialiseState(stateHelper);
    }

    protected override void OnStartedAction()
    {
        TkDataManager.Instance.FinishTutorial();
        stateVehicleButton.ToggleInput(false);
        TkUIManager.Instance.UiMask.DeactiveMask();
        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkUIManager.Instance.VehicleSelectionPanel.Close();
        TkUIManager.Instance.VehicleSelectionPanel.ToggleInput(false);
        // Runs the remaining exit steps immediately, inside this start call.
        OnCameraMovedToTarget();
    }

    private void OnCameraMovedToTarget()
    {
        TkAnimalsManager.Instance.EnableAllAnimalsRelateToTutorial();
        ReturnToPreviousTarget();
    }

    private void ReturnToPreviousTarget()
    {
        TkUIManager.Instance.VehicleSelectionPanel.ToggleTutorialMode(false);
        ResetVehicles();
        stateVehicle.TrySetVehicleActive();
        TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.Back).ShowObject(null);
        TkIAPObjectsManager.Instance.ShowIAPCoins();
        TkIAPHelper.Instance.ActivateIAP(false);
        TkVehiclesManager.Instance.ToggleMapCollider(true);
        // FinishState comes last, after the vehicles, buttons, IAP coins and map collider have
        // been restored.
        FinishState();
    }

    protected override void OnFinishedAction()
    {
        TkCameraController.Instance.RevertCameraSpeedToDefault();
    }

    private void ResetVehicles()
    {
        // Looks up each of the four vehicle types; the calls below dereference them without
        // checks, so all four must be on the map.
        TkVehicle bulldozer = TkVehiclesManager.Instance.GetVehicleOnMap(TkVehicleType.Bulldozer);
        TkVehicle dumpTruck = TkVehiclesManager.Instance.GetVehicleOnMap(TkVehicleType.DumpTruck);
        TkVehicle wreckingBall = TkVehiclesManager.Instance.GetVehicleOnMap(TkVehicleType.WreckingBall);
        TkVehicle crane = TkVehiclesManager.Instance.GetVehicleOnMap(TkVehicleType.Crane);
        bulldozer.ToggleTouch(true);
        dumpTruck.ToggleTouch(true);
        wreckingBall.ToggleTouch(true);
        crane.ToggleTouch(true);
        bulldozer.VehicleController.UnFreezeMovement();
        dumpTruck.VehicleController.UnFreezeMovement();
        wreckingBall.VehicleController.UnFreezeMovement();
        crane.VehicleController.UnFreezeMovement();
        // Only the crane has its collidible colliders switched back on.
        crane.ToggleCollidibleColliders(true);
        // Every switch-vehicle button is returned to its normal game-flow behaviour.
        TkUISwitchVehicleButton[] switchVehicleButtons = TkUIManager.Instance.GetAllSwitchVehicleButtons();
        foreach (TkUISwitchVehicleButton switchButton in switchVehicleButtons)
        {
            switchButton.EnableNormalGameFlowFunctionality();
        }
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
    }
}
