/*
 * Subclass that sets the hello and run-away names TkAnimalSoundHelper plays.
 */
using UnityEngine;

public class TkBearSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Bing_Hello";
        runAwaySoundName = "Bing_RunAway";
    }
}
