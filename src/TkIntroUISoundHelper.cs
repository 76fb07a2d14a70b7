/*
 * Lets UI sounds play only when the global sound manager allows effects.
 */
using UnityEngine;

public class TkIntroUISoundHelper : TkUISoundHelper
{
    protected override bool CanPlaySFX()
    {
        return TkGlobalSoundManager.Instance.CanPlaySFX;
    }
}
