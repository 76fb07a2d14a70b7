/*
 * Subclass that sets the hello and run-away names TkAnimalSoundHelper plays.
 */
using UnityEngine;

public class TkHippoSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Hoopa_Hello";
        runAwaySoundName = "Hoopa_RunAway";
    }
}
