/// <summary>
/// Main UI buttons numbered 0 to 3 with None as -1; an unset value is Back.
/// </summary>
public enum TkMainUIButtonType
{
	None = -1,
	Back = 0,
	RotateLeft = 1,
	RotateRight = 2,
	CompleteObjective = 3
}
