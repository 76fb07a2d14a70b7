/*
 * Subclass supplying the hello and run-away names for TkAnimalSoundHelper.
 */
using UnityEngine;

public class TkMonkeySoundHelper : TkAnimalSoundHelper
{
    protected override void SetupSoundNames()
    {
        helloSoundName = "Bip_Hello";
        runAwaySoundName = "Bip_RunAway";
    }
}
