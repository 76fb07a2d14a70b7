/// <summary>
/// Finger hint animations numbered 0 to 2 with None as -1; an unset value reads Finger_HeldDown.
/// </summary>
public enum UIHintFingerAniamtion
{
	None = -1,
	Finger_HeldDown = 0,
	Finger_Click = 1,
	Finger_Swipe = 2
}
