/*
 * Maps piano sound enum values to named sound clips and plays them through the base TkSoundHelper,
 * optionally at a world position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkPianoSoundHelper : TkSoundHelper
{
    private Dictionary<TkPianoSoundsEnum, string> pianoSoundsDic;

    public override void Initialise()
    {
        base.Initialise();
        SetUpSoundsDictionary();
    }

    /// <summary>
    /// IDs with no mapping are skipped silently. The dictionary exists only after Initialise, so
    /// calling this before then throws.
    /// </summary>
    public void PlaySpecificPianoSound(TkPianoSoundsEnum soundID, Vector3? position = null)
    {
        if (pianoSoundsDic.ContainsKey(soundID))
        {
            PlaySound(pianoSoundsDic[soundID], position);
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each enum value maps to exactly one clip name.
    /// </summary>
    private void SetUpSoundsDictionary()
    {
        pianoSoundsDic = new Dictionary<TkPianoSoundsEnum, string>();
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_1, "sfx_piano_hit_1");
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_2, "sfx_piano_hit_2");
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_3, "sfx_piano_hit_3");
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_4, "sfx_piano_hit_4");
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_5, "sfx_piano_hit_5");
        pianoSoundsDic.Add(TkPianoSoundsEnum.PianoSound_6, "sfx_piano_hit_6");
    }
}
