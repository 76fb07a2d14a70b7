/*
 * Sets the hello and run-away sound names used by TkAnimalSoundHelper.
 */
using UnityEngine;

public class TkCatSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Meimei_Hello";
        runAwaySoundName = "Meimei_RunAway";
    }
}
