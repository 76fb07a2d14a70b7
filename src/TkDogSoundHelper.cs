/*
 * Sets the two sound names that TkAnimalSoundHelper plays for this animal.
 */
using UnityEngine;

public class TkDogSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Tao_Hello";
        runAwaySoundName = "Tao_RunAway";
    }
}
