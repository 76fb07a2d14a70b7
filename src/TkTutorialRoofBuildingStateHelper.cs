/*
 * Inspector transform whose rotation gives the crane arm's target direction in the roof tutorial.
 */
using UnityEngine;

public class TkTutorialRoofBuildingStateHelper : TkTutorialGameStateHelper
{
    [SerializeField]
    private Transform vehicleArmTargetDirection;

    public Transform VehicleArmTargetDirection
    {
        get { return this.vehicleArmTargetDirection; }
    }

}
