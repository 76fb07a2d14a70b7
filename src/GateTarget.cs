/// <summary>
/// Gate targets with None at -1. The IAP entries, 101 to 107, sit between the IAPGateStart (100)
/// and IAPGateEnd (200) bounds.
/// </summary>
public enum GateTarget
{
	None = -1,
	IAPGateStart = 100,
	IAP_PaintingMachine = 101,
	IAP_WashingStation = 102,
	IAP_RoofMachine = 103,
	IAP_Tank = 104,
	IAP_CleaningTruck = 105,
	IAP_Drill = 106,
	IAP_Crane = 107,
	IAPGateEnd = 200
}
