/*
 * Crane tutorial that walks the player through building a roof step by step. The player turns the
 * arm with the rotate lever until it hits the roof, presses grab, watches the crane follow a
 * scripted path, turns the arm to a target direction, then presses drop and sees fireworks. Each
 * step highlights one control with UI masks and a hint finger, enables only that control, and
 * moves on from an event or mask callback that hooks up the next handler. One grab/drop button
 * serves both presses, so the grab handler is removed before the drop handler is added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TkGameStateTutorialRoofBuilding : TkTutorialGameState
{
    private TkVehicleUIGrabDropButton grabDropButton;
    private TkVehicleUIRotateLever rotateLever;

    private TkCrane crane;

    private TkTutorialRoofBuildingStateHelper roofBuildingStateHelper;

    private IEnumerator grabRoofEnumerator;
    private IEnumerator finishBuilingRoofEnumerator;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // The crane field holds the state vehicle cast with as, so it is null when that vehicle is
        // not a TkCrane.
        this.stateVehicleType = TkVehicleType.Crane;
        base.InitialiseState(stateHelper);
        this.crane = this.stateVehicle as TkCrane;

        // This helper supplies the scripted animation path and the arm's target direction.
        this.roofBuildingStateHelper = stateHelper as TkTutorialRoofBuildingStateHelper;


        // Both controls are looked up by component type on the crane's vehicle UI panel.
        this.grabDropButton = TkUIManager.Instance.GetVehicleUIPanel(stateVehicleType).GetPanelObject(typeof(TkVehicleUIGrabDropButton)) as TkVehicleUIGrabDropButton;
        this.rotateLever = TkUIManager.Instance.GetVehicleUIPanel(stateVehicleType).GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever;
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.TutorialWallBuildingState;
    }

    protected override void OnStartedAction()
    {
        // The crane's colliders and the panel stay off until the activation animation completes.
        this.crane.ToggleCollidibleColliders(false);
        this.uiPanel.TogglePanelFunctionality(false);

        base.OnStartedAction();
    }

    protected override void OnStateVehicleActivated(TkVehicle vehicle)
    {
        base.OnStateVehicleActivated(vehicle);
    }

    protected override void OnVehicleActivedAnimationCompleted()
    {
        base.OnVehicleActivedAnimationCompleted();

        uiPanel.TogglePanelFunctionality(true);
        // OnShownPanel runs once the panel has been shown.
        uiPanel.ShowObject(OnShownPanel);
    }

    private void OnShownPanel()
    {
        // Panel inputs are turned off so that only the highlighted control responds.
        this.uiPanel.ToggleUIObjectsOnPanelInput(false);

        //Step one: Ask player to find roof (show rotate lever first)

        this.crane.ArmHelper.OnHitRoofInTutorial += OnFoundValidRoof;

        // Both mask callbacks lead to EnableLever: the first mask is on the UI camera around the
        // lever, the second on the main camera around the crane.
        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, rotateLever.transform, 0.7f, true, 0.6f, () =>
        {
            EnableLever();
        });

        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, this.stateVehicle.transform, 1.5f, false, 0.6f, () =>
        {
            EnableLever();
        });

        TkUIManager.Instance.UiMask.ToggleCircleImage(false);


    }

    private void EnableLever()
    {
        // The finger shows a swipe on the lever, and pressing or releasing the lever shows or
        // hides the circle.
        TkUIManager.Instance.HintFinger.ShowFinger(rotateLever.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Swipe, true);

        this.rotateLever.OnButtonPressed += ShowCircle;
        this.rotateLever.OnButtonReleased += HideCircle;

        this.rotateLever.ToggleInput(true);
    }

    /// <summary>
    /// Runs when the arm hits the roof; it detaches itself and the lever handlers, then moves on to
    /// the grab step.
    /// </summary>
    private void OnFoundValidRoof()
    {
        this.crane.ArmHelper.OnHitRoofInTutorial -= OnFoundValidRoof;

        this.rotateLever.OnButtonPressed -= ShowCircle;
        this.rotateLever.OnButtonReleased -= HideCircle;

        this.rotateLever.ToggleInput(false);
        TkUIManager.Instance.HintFinger.HideHintFinger();

        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, rotateLever.transform, -1f, true, 0.6f, () => {
            ShowGrabButton();
        });
    }

    /// <summary>
    /// The second mask has no callback; the grab button is enabled from the first mask's callback
    /// only.
    /// </summary>
    private void ShowGrabButton()
    {
        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, this.grabDropButton.transform, 0.7f, true, 0.6f, () => {
            EnableGrabButton();
        });

        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, this.stateVehicle.transform, 1.3f, false, 0.6f, null);
        
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
    }

    private void EnableGrabButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(this.grabDropButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Click, false);

        // OnCompletedGrab turns the button off again when the crane raises OnEnableGrabDrop.
        this.crane.OnEnableGrabDrop += OnCompletedGrab;

      this.grabDropButton.OnToggled += OnCraneGrabButtonPressed;
        grabDropButton.ToggleInput(true);
    }

    private void OnCompletedGrab()
    {
        this.grabDropButton.ToggleInput(false);
    }

    /// <summary>
    /// Only a press that turns the toggle on counts. The handler detaches itself so the same button
    /// can later be bound to the drop handler.
    /// </summary>
    private void OnCraneGrabButtonPressed(bool on)
    {
        if (on)
        {
            this.grabDropButton.OnToggled -= OnCraneGrabButtonPressed;
            this.uiPanel.HideObject(null, true);

            TkUIManager.Instance.HintFinger.HideHintFinger();

                    this.crane.GrabDropBlockAutomatically(on);

            // The grab runs automatically, and the next step is timed to the crane's full
            // auto-operation duration; the enumerator is kept so CleanListeners can cancel it.
            grabRoofEnumerator = InvokeHelper.Invoke(OnGrabRoofCompleted, this.crane.AutoOperationTotalDuration);
        }
    }

    private void OnGrabRoofCompleted()
    {
        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, grabDropButton.transform, -1f, true, 0.6f, () => {
            PlayTutorialAnimation();
        });
    }

    /// <summary>
    /// A kinematic rigidbody is not moved by physics while it follows the scripted path;
    /// OnFinishedAction turns this back off.
    /// </summary>
    private void PlayTutorialAnimation()
    {
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
        
        this.crane.VehicleRigidbody.isKinematic = true;
        ((TkParticleCraneHelper)this.crane.VehicleParticleHelper).StopCranePromptLine();

        Vector3[] animationPath;

        // The helper returns the animation settings and fills in the path points; MoveOnPath calls
        // OnCompletedTutorialAnimation when it is done.
        TkTutorialAnimationAttributes animationAttribbute = this.roofBuildingStateHelper.GetDefaultAnimationPathVectors(out animationPath);
            this.stateVehicle.VehicleController.MoveOnPath(animationPath, animationAttribbute.pathDuration, animationAttribbute.pathType, animationAttribbute.pathMode, null, OnCompletedTutorialAnimation);
    }

    private void OnCompletedTutorialAnimation()
    {
        ((TkParticleCraneHelper)this.crane.VehicleParticleHelper).PlayCranePromptLine();

        this.uiPanel.ShowObject(OnShownPanelBuildingRoof);
    }

    /// <summary>
    /// Arm rotation is enabled for the second lever step, and the masks close over 0.5 before the
    /// lever is shown again.
    /// </summary>
    private void OnShownPanelBuildingRoof()
    {
        this.uiPanel.ToggleUIObjectsOnPanelInput(false);

        this.crane.ArmHelper.ToggleEnableRotation(true);

        TkUIManager.Instance.UiMask.CloseAllMask(() => {
            ShowLeverWhenBuildingRoof();
        }, 0.5f);
    }

    private void ShowLeverWhenBuildingRoof()
    {
        // Waits for the arm to reach the direction given by the helper transform's rotation as
        // Euler angles.
        this.crane.ArmHelper.OnReachedTargetDirection += OnTargetDirection;

        this.crane.ArmHelper.SetTargetDirection(this.roofBuildingStateHelper.VehicleArmTargetDirection.rotation.eulerAngles);

        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, rotateLever.transform, 0.7f, true, 0.6f, () => {
            //show lever
            EnableLever();
        });

        // The second mask frames the grid's tutorial area instead of the crane.
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, TkGridManager.Instance.TutorialMaskTransform, 2.5f, false, 0.6f, null);

        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
    }

    /// <summary>
    /// Detaches itself, locks the lever and hides the finger, then highlights the grab/drop button
    /// for the drop.
    /// </summary>
    private void OnTargetDirection()
    {
        this.crane.ArmHelper.OnReachedTargetDirection -= OnTargetDirection;
        
        this.rotateLever.ToggleInput(false);

        TkUIManager.Instance.HintFinger.HideHintFinger();

        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, grabDropButton.transform, 0.7f, true, 0.6f, () => {
            //enable drop button
            EnableDropButton();
        });

        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
    }

    private void EnableDropButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(this.grabDropButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Click, false);

        this.grabDropButton.OnToggled += OnCraneDropButtonPressed;
        grabDropButton.ToggleInput(true);
    }

    /// <summary>
    /// The same on-only rule as the grab press applies; OnFinishedBuildRoof runs after
    /// AutoOperationTotalDuration and plays the fireworks.
    /// </summary>
    private void OnCraneDropButtonPressed(bool on)
    {
        if (on)
        {
            this.uiPanel.HideObject(null, true);

            this.grabDropButton.OnToggled -= OnCraneDropButtonPressed;
            grabDropButton.ToggleInput(false);

            finishBuilingRoofEnumerator = InvokeHelper.Invoke(OnFinishedBuildRoof, this.crane.AutoOperationTotalDuration);
        }
    }


    /// <summary>
    /// Completed the action of building roof
    /// </summary>
    private void OnFinishedBuildRoof()
    {
        PlayTutorialFireworks();
        TkUIManager.Instance.UiMask.OpenAllMask(null, 0.5f);
    }

    /// <summary>
    /// Play animation of fireworks
    /// </summary>
    protected override void OnFireworksCompleted()
    {
        base.OnFireworksCompleted();
        StopTutorialFireworks();
        // The state finishes only after the fireworks end.
        FinishState();
    }

    /// <summary>
    /// Undoes the tutorial's locks by turning kinematic off and arm rotation on, then takes input
    /// away from the vehicle and deactivates it.
    /// </summary>
    protected override void OnFinishedAction()
    {
        this.freezeVehicle = false;
        this.crane.VehicleRigidbody.isKinematic = false;
        this.crane.ArmHelper.ToggleEnableRotation(true);

        this.stateVehicleButton.ToggleInput(false);
        this.stateVehicle.ToggleTouch(false);

        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkVehiclesManager.Instance.DeactivateCurrentVehicle();
    }


    /// <summary>
    /// Removing a C# event handler that is not attached does nothing, so every handler can be
    /// removed whichever step was reached. The stored enumerators are cancelled so that pending
    /// timed steps do not fire.
    /// </summary>
    protected override void CleanListeners()
    {
        base.CleanListeners();

        InvokeHelper.CancelInvoke(grabRoofEnumerator);
        InvokeHelper.CancelInvoke(finishBuilingRoofEnumerator);

        this.grabDropButton.OnToggled -= OnCraneGrabButtonPressed;
        this.grabDropButton.OnToggled -= OnCraneDropButtonPressed;
        this.crane.OnEnableGrabDrop -= OnCompletedGrab;

        this.crane.ArmHelper.OnReachedTargetDirection -= OnTargetDirection;
        this.crane.ArmHelper.OnHitRoofInTutorial -= OnFoundValidRoof;

        this.rotateLever.OnButtonPressed -= ShowCircle;
        this.rotateLever.OnButtonReleased -= HideCircle;
    }

}
