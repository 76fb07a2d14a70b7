using UnityEngine;

/// <summary>
/// handles wreckingball's arm rotation and body rotation
/// </summary>
public class TkWreckingBallArmHelper : TkVehicleArmDetectedHelper
{
}
