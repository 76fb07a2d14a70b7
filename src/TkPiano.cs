/*
 * Connects the piano's keys to shared sound, animation and particle players. Initialise creates
 * the animation player, initialises the sound helper and particle player, then finds each
 * TkPianoKeyTrigger child, initialises it and subscribes PlayPianoKeyEffects to its OnPressedKey.
 * OnDestroy removes those subscriptions. A key press therefore plays its mapped sound at the key's
 * position, its mapped animation and its mapped particle together.
 */
using UnityEngine;

public class TkPiano : TkMapInitialisable
{
    [SerializeField]
    private TkPianoSoundHelper pianoSoundHelper;
    [SerializeField]
    private Animation animaion;
    [SerializeField]
    private TkParticlePlayer particlePlayer;

    private TkPianoAnimationPlayer animationPlayer;
    private TkPianoKeyTrigger[] pianoKeys;

    public override void Initialise()
    {
        base.Initialise();

        animationPlayer = new TkPianoAnimationPlayer(animaion);
        pianoSoundHelper.Initialise();
        particlePlayer.Initialise();

        SetUpPianoKeys();
    }

    /// <summary>
    /// The null check skips keys that have already been destroyed.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < pianoKeys.Length; i++)
        {
            if (pianoKeys[i] != null)
            {
                pianoKeys[i].OnPressedKey -= PlayPianoKeyEffects;
            }
        }
    }

    private void SetUpPianoKeys()
    {
        pianoKeys = GetComponentsInChildren<TkPianoKeyTrigger>();

        for (int i = 0; i < pianoKeys.Length; i++)
        {
            pianoKeys[i].Initialise();
            pianoKeys[i].OnPressedKey += PlayPianoKeyEffects;
        }
    }

    private void PlayPianoKeyEffects(TkPianoSoundsEnum soundName, TkPianoAnimationEnum animationName, TkParticleEnum particleName, Vector3? position)
    {
        pianoSoundHelper.PlaySpecificPianoSound(soundName, position);
        animationPlayer.PlaySpecificPianoAnimation(animationName);
        particlePlayer.Play(particleName);
    }
}
