/// <summary>
/// Default is -1, so an unset value is WreckingBallTutorial, not Default.
/// </summary>
public enum TkMapColliderTypes
{
	Default = -1,
	WreckingBallTutorial = 0,
	DumpTruckTutorial = 1
}
