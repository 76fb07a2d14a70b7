/*
 * Sets the two sound names that TkAnimalSoundHelper plays for this animal.
 */
using UnityEngine;

public class TkPandaSoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Panda_Hello";
        runAwaySoundName = "Panda_RunAway";
    }
}
