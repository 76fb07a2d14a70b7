/// <summary>
/// Seven piano sounds numbered 1 to 7; 0 names no member.
/// </summary>
public enum TkPianoSoundsEnum
{
	PianoSound_1 = 1,
	PianoSound_2 = 2,
	PianoSound_3 = 3,
	PianoSound_4 = 4,
	PianoSound_5 = 5,
	PianoSound_6 = 6,
	PianoSound_7 = 7
}
