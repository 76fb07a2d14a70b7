/*
 * Intro-scene button that plays its press sound through TkIntro's SoundHelper, staying silent when
 * no TkIntro instance exists.
 */
using UnityEngine;

public class TkUIIntroBasicButton : TKUIBasicButton
{
    private void OnEnable()
    {
        Debug.Log("TkUIIntroBasicButton.OnEnable");
    }

    protected override void PlayPressedSound()
    {
        if (TkIntro.Instance != null)
        {
            TkIntro.Instance.SoundHelper.PlaySound(pressedSoundName);
        }
    }
}
