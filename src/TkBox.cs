/// <summary>
/// Class to manage boxes that decorate the map.
/// </summary>
public class TkBox : TkGrabableObject
{
    /// <summary>
    /// Play hit sound.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        // Both falling and being hit use the same box sound.
        fallSoundName = "sfx_box_hit";
        hitSoundName = "sfx_box_hit";
    }
}
