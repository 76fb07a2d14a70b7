/// <summary>
/// Finger directions numbered 0 to 2 with None as -1; an unset value reads Finger_Left.
/// </summary>
public enum UIHintFingerPointDirection
{
	None = -1,
	Finger_Left = 0,
	Finger_Right = 1,
	Finger_Down = 2
}
