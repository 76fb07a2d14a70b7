/// <summary>
/// Uses the roof-specific conveyor clip in place of the base belt sound.
/// </summary>
public class TkRoofSpawningMachineConveyorBelt : TkConveyorBelt
{
	protected override void PlaySound()
	{
		machineSoundHelper.PlaySound("sfx_conveyor_roof_belt", transform.position);
	}
}
