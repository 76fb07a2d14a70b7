/// <summary>
/// Named wrappers over PlaySound for the painting machine's clips, each storing the returned sound
/// ID. Only the hum can be stopped through this class.
/// </summary>
public class TkPaintingMachineSoundHelper : TkSoundHelper
{
	private int humSoundId = -1;
	private int armSoundId = -1;
	private int paintSoundId = -1;
	private int machineOnSoundId = -1;
	private int machinePaintSoundId = -1;

	public void PlayHumSound()
	{
		humSoundId = PlaySound("sfx_color_machine_hum");
	}

	public void StopHumSound()
	{
		StopSound(humSoundId);
	}

	public void PlayArmSound()
	{
		armSoundId = PlaySound("sfx_mech_arm");
	}

	public void PlayMachineOnSound()
	{
		machineOnSoundId = PlaySound("sfx_color_machine_on");
	}

	public void PlayMachinePaintSound()
	{
		machinePaintSoundId = PlaySound("sfx_machine_paint");
	}

	public void PlayPaintSound()
	{
		paintSoundId = PlaySound("sfx_paint");
	}
}
