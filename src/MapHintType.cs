/// <summary>
/// Four map hint kinds, explicitly numbered 0 to 3.
/// </summary>
public enum MapHintType
{
	BulldozerHint = 0,
	DumpTruckHint = 1,
	WreckingBallHint = 2,
	CraneHint = 3
}
