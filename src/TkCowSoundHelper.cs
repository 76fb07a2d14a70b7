/*
 * Subclass supplying the hello and run-away names for TkAnimalSoundHelper.
 */
using UnityEngine;

public class TkCowSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Moo_Hello";
        runAwaySoundName = "Moo_RunAway";
    }
}
