/// <summary>
/// Alien FSM state IDs; 0 equals the null ID that PerformTransition ignores.
/// </summary>
public class TkFSMAlienStateID
{
	public const int NullStateID = 0;
	public const int AlienStateID_HideIdle = 1;
	public const int AlienStateID_JumpInside = 2;
	public const int AlienStateID_Run = 3;
	public const int AlienStateID_JumpOut = 4;
}
