/// <summary>
/// Wrecking object kinds numbered 0 to 3, with Default as 0.
/// </summary>
public enum TkWreckingObjectType
{
	Default = 0,
	WreckingBall_Ball = 1,
	Tank_Bullet = 2,
	Drill = 3
}
