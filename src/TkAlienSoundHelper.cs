/// <summary>
/// Alien sound helper that sets its own jump-in and jump-out names and plays them at its position;
/// the inherited hello and run-away names stay empty.
/// </summary>
public class TkAlienSoundHelper : TkAnimalSoundHelper
{
    private string jumpOutsideSoundName = string.Empty;
    private string jumpInsideSoundName = string.Empty;

    protected override void SetupSoundNames()
    {
        jumpOutsideSoundName = "Alien_JumpOutside";
        jumpInsideSoundName = "Alien_JumpInside";
    }
	
	public void PlayJumpInsideSound()
	{
        soundPlayerHelper.PlaySound( jumpInsideSoundName, transform.position );
	}
	
	public void PlayJumpOutsideSound()
	{
        soundPlayerHelper.PlaySound( jumpOutsideSoundName, transform.position );
	}
}
