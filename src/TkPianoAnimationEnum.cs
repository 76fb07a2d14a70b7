/// <summary>
/// Six piano animations numbered 1 to 6, with None as 0.
/// </summary>
public enum TkPianoAnimationEnum
{
	None = 0,
	PianoAnimation_1 = 1,
	PianoAnimation_2 = 2,
	PianoAnimation_3 = 3,
	PianoAnimation_4 = 4,
	PianoAnimation_5 = 5,
	PianoAnimation_6 = 6
}
