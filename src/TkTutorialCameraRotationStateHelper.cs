/*
 * Holds the hold-time threshold for the camera tutorial; a duration is satisfied once it reaches
 * or exceeds cameraRotationMaxTime.
 */
using UnityEngine;

public class TkTutorialCameraRotationStateHelper : TkTutorialGameStateHelper
{
    [SerializeField]
    private float cameraRotationMaxTime;

    public bool IsSatisfiedRotationTime(float currentDuration)
    {
        return currentDuration >= cameraRotationMaxTime;
    }

    public override void OnFinishState()
    {
        base.OnFinishState();
    }
}
