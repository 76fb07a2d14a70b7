/*
 * Marks a slot on the vehicle selection panel that can hold one switch-vehicle button, and
 * forwards type queries and input toggles to that button, doing nothing while the slot is empty.
 */
using UnityEngine;


public class TKUIVehicleSelectionPanelButtonPoint : TkUIObject
{
    private Vector3 referencePosToActiveButtonPoint = Vector3.zero;
    private TkUISwitchVehicleButton switchVehicleButtonInPoint = null;


    public void Initialise(float xPosition, float activeButtonPointDistance)
    {
        // Base initialisation runs before myUITransform is used.
        base.Initialise();

        myUITransform.anchoredPosition = new Vector3(xPosition, 0, 0);

        // Only x is used: a distance of 150 gives (150, 0, 0), which GetOpenedUIPosition returns
        // as is.
        referencePosToActiveButtonPoint = new Vector3(activeButtonPointDistance, 0, 0);
    }

    //getters
    public Vector3 GetOpenedUIPosition()
    {
        return referencePosToActiveButtonPoint;
    }
    //setters
    public TkVehicleType VehicleButtonTypeInPoint()
    {
        TkVehicleType returnVehicleType = TkVehicleType.None;
        if (switchVehicleButtonInPoint != null)
        {
            returnVehicleType = switchVehicleButtonInPoint.GetTargetVehicle;
        }
        return returnVehicleType;
    }
    public void RegisterButtonOnPoint(TkUISwitchVehicleButton button)
    {
        // Null is ignored, so a registered button can only be replaced, not cleared.
        if (button != null)
        {
            switchVehicleButtonInPoint = button;
        }
    }
    public void ToggleButtonInput(bool on)
    {
        if (switchVehicleButtonInPoint != null)
        {
            switchVehicleButtonInPoint.ToggleInput(on);
        }
    }
}
