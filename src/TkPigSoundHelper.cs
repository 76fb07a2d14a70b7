/*
 * Subclass filling in the hello and run-away names TkAnimalSoundHelper uses.
 */
using UnityEngine;

public class TkPigSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Ziggy_Hello";
        runAwaySoundName = "Ziggy_RunAway";
    }
}
