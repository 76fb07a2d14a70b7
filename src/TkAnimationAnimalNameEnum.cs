/// <summary>
/// Animation names grouped by hundreds: the Animal_Vehicle names take 100 to 105 and the rest 200
/// to 208, with None as 0.
/// </summary>
public enum TkAnimationAnimalNameEnum
{
	None = 0,
	Animal_VehicleDriving = 100,
	Animal_VehicleHitObstacle = 101,
	Animal_VehicleIdle = 102,
	Animal_VehicleWaveLeft = 103,
	Animal_VehicleWaveRight = 104,
	Animal_VehicleWaveStandUp = 105,
	Animal_CheckBlueprint = 200,
	Animal_Cheer = 201,
	Animal_Greet = 202,
	Animal_Hammer = 203,
	Animal_PathFinding = 204,
	Animal_Screwing = 205,
	Animal_StandIdle = 206,
	Animal_Shock = 207,
	Animal_Run = 208
}
