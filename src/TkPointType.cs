/// <summary>
/// Point types are powers of two from 1; None is -1, which has every bit set.
/// </summary>
public enum TkPointType
{
	None = -1,
	NextToBuildingArea = 1,
	NextToWallMachine = 2,
	NextToRoofMachine = 4,
	NextToPaintingMachine = 8,
	NextToWashingStation = 16,
	AlienRunPosition = 32
}
