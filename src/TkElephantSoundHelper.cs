/*
 * Subclass filling in the hello and run-away names TkAnimalSoundHelper uses.
 */
using UnityEngine;

public class TkElephantSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Ollie_Hello";
        runAwaySoundName = "Ollie_RunAway";
    }
}
