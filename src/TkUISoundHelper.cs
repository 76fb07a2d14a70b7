/*
 * Plays a UI sound only if that sound is not already playing, and returns -1 when it skips.
 */
using UnityEngine;

public class TkUISoundHelper : TkSoundHelper
{
    public override int PlaySound(string soundName, Vector3? position = null)
    {
        if (IsPlaying(soundName) == false)
        {
            return base.PlaySound(soundName, position);
        }

        return -1;
    }
}
