/*
 * Adds no members; toggling comes entirely from TkVehicleUIOnOffButton.
 */
using UnityEngine;

public class TkVehicleUIVacuumButton : TkVehicleUIOnOffButton
{
}
