/// <summary>
/// Contract to turn an arm to the forward or backward direction.
/// </summary>
public interface ITkVehicleWithArm
{
	void RotateArmToForwardDirection();
	void RotateArmToBackwardDirection();
}
