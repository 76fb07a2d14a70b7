/*
 * Sets the sound names that TkAnimalSoundHelper plays for hello and run-away.
 */
using UnityEngine;

public class TkRacconSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Ritchy_Hello";
        runAwaySoundName = "Ritchy_Hello";
    }
}
