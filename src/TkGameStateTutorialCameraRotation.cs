/*
 * Tutorial step that teaches the two camera rotate buttons, with the dump truck as the state
 * vehicle. On start it turns on the building-area camera mode, and the callback from showing the
 * area buttons starts the left-button lesson. While a taught button is held, heldDownElapse
 * accumulates frame time. Once the helper reports enough time on the left button, the counter
 * resets and the lesson moves to the right button. Enough time on the right button turns off both
 * buttons and the camera mode and plays fireworks. Their completion finishes the state, and
 * finishing re-enables both buttons.
 */
using UnityEngine;

public class TkGameStateTutorialCameraRotation : TkTutorialGameState
{
    private TkTutorialCameraRotationStateHelper cameraRotationStateHelper;
    private TkMainUIButton leftCameraButton;
    private TkMainUIButton rightCameraButton;
    /// <summary>
    /// Seconds accumulated while the currently taught button is held; reset to zero each time a
    /// button's lesson starts.
    /// </summary>
    private float heldDownElapse;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        base.InitialiseState(stateHelper);
        stateVehicleType = TkVehicleType.DumpTruck;
        cameraRotationStateHelper = stateHelper as TkTutorialCameraRotationStateHelper;
        // Both button references are cached once here; CleanListeners later removes the held-down
        // handlers from them.
        leftCameraButton = TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.RotateLeft);
        rightCameraButton = TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.RotateRight);
    }

    protected override void OnStartedAction()
    {
        TkCameraController.Instance.ToggleBuildingAreaCameraFunctionality(true);
        // The callback passed here starts the lesson with the left button.
        TkCameraController.Instance.ShowOrHideBuildingAreaButtons(true, () => { ShowCameraRotateButtonTutorial(true); });
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        // Both removals run whichever button was subscribed; removing a handler that is not
        // attached leaves the event unchanged.
        leftCameraButton.OnButtonHeldDown -= OnLeftRotateButtonHeldDown;
        rightCameraButton.OnButtonHeldDown -= OnRightRotateButtonHeldDown;
    }

    protected override void OnFinishedAction()
    {
        leftCameraButton.ToggleInput(true);
        rightCameraButton.ToggleInput(true);
    }

    protected override void OnFireworksCompleted()
    {
        base.OnFireworksCompleted();
        StopTutorialFireworks();
        FinishState();
    }

    private void ShowCameraRotateButtonTutorial(bool isLeft)
    {
        // Both buttons are disabled first, so only the one enabled below accepts input.
        leftCameraButton.ToggleInput(false);
        rightCameraButton.ToggleInput(false);
        // The counter restarts, so the right button needs its own full hold time and does not
        // inherit what was left over from the left button.
        heldDownElapse = 0f;
        if (isLeft)
        {
            EnableLetfRotateButton();
        }
        else
        {
            EnableRightRotateButton();
        }
    }

    private void EnableLetfRotateButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(leftCameraButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_HeldDown, false);
        leftCameraButton.OnButtonHeldDown += OnLeftRotateButtonHeldDown;
        leftCameraButton.ToggleInput(true);
    }

    private void EnableRightRotateButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(rightCameraButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Right, UIHintFingerAniamtion.Finger_HeldDown, false);
        rightCameraButton.OnButtonHeldDown += OnRightRotateButtonHeldDown;
        rightCameraButton.ToggleInput(true);
    }

    private void OnLeftRotateButtonHeldDown()
    {
        // The check runs before the time is added. The callback that pushes the total past the
        // threshold only adds time, and the lesson advances on the next held-down callback.
        if (cameraRotationStateHelper.IsSatisfiedRotationTime(heldDownElapse))
        {
            TkUIManager.Instance.HintFinger.HideHintFinger();
            ShowCameraRotateButtonTutorial(false);
        }
        else
        {
            // Adds the duration of the last frame, in seconds.
            heldDownElapse += Time.deltaTime;
        }
    }

    private void OnRightRotateButtonHeldDown()
    {
        if (cameraRotationStateHelper.IsSatisfiedRotationTime(heldDownElapse))
        {
            // Both buttons and the camera mode are turned off before the fireworks;
            // OnFinishedAction turns the buttons back on.
            rightCameraButton.ToggleInput(false);
            leftCameraButton.ToggleInput(false);
            TkCameraController.Instance.ToggleBuildingAreaCameraFunctionality(false);
            TkUIManager.Instance.HintFinger.HideHintFinger();
            // OnFireworksCompleted stops the fireworks and ends the state.
            PlayTutorialFireworks();
        }
        else
        {
            heldDownElapse += Time.deltaTime;
        }
    }
}
