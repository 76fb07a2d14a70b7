/// <summary>
/// Seven vehicle types numbered 0 to 6 with None as -1; an unset value reads Bulldozer.
/// </summary>
public enum TkVehicleType
{
	None = -1,
	Bulldozer = 0,
	Crane = 1,
	DumpTruck = 2,
	WreckingBall = 3,
	Tank = 4,
	Drill = 5,
	CleaningTruck = 6
}
