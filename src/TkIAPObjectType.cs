/// <summary>
/// None is -1; the values form two groups, 0 to 2 and 100 to 103.
/// </summary>
public enum TkIAPObjectType
{
	None = -1,
	PaintingMachine = 0,
	WashingStation = 1,
	RoofMachine = 2,
	Tank = 100,
	Drill = 101,
	CleaningTruck = 102,
	Crane = 103
}
