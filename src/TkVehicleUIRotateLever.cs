/*
 * Adds no members and behaves exactly as the inherited TkVehicleUILever.
 */
using UnityEngine;

public class TkVehicleUIRotateLever : TkVehicleUILever
{
}
