/*
 * Sets the hello and run-away sound names used by TkAnimalSoundHelper.
 */
using UnityEngine;

public class TkMoleSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Jeff_Hello";
        runAwaySoundName = "Jeff_RunAway";
    }
}
