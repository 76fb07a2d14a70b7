/*
 * Gives read-only access to an inspector-assigned tutorial house and to the transform for the
 * vehicle arm's target direction; neither field has a setter.
 */
using UnityEngine;

public class TkTutorialDestructionStateHelper : TkTutorialGameStateHelper
{
    [SerializeField]
    private TkPrebuiltHouse tutorialHouse;

    [SerializeField]
    private Transform vehicleArmTargetDirection;

    public Transform VehicleArmTargetDirection
    {
        get
        {
            return vehicleArmTargetDirection;
        }
    }

    public TkPrebuiltHouse TutorialHouse
    {
        get
        {
            return tutorialHouse;
        }
    }
}
