/*
 * Maps piano animation enum values to clip names and plays the clips through the base
 * TkAnimationPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkPianoAnimationPlayer : TkAnimationPlayer
{
    private Dictionary<TkPianoAnimationEnum, string> pianoAnimationDic;

    public TkPianoAnimationPlayer(Animation animation) : base(animation)
    {
        SetUpAnimationDictionary();
    }

    /// <summary>
    /// Values with no mapping are ignored, so no lookup exception is thrown.
    /// </summary>
    public void PlaySpecificPianoAnimation(TkPianoAnimationEnum animationID)
    {
        if (pianoAnimationDic.ContainsKey(animationID))
        {
            Play(pianoAnimationDic[animationID]);
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each enum value can be mapped only once.
    /// </summary>
    private void SetUpAnimationDictionary()
    {
        pianoAnimationDic = new Dictionary<TkPianoAnimationEnum, string>();
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_1, "Music01");
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_2, "Music02");
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_3, "Music03");
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_4, "Music04");
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_5, "Music05");
        pianoAnimationDic.Add(TkPianoAnimationEnum.PianoAnimation_6, "Music06");

        SetUpAnimationsLayer();
    }

    /// <summary>
    /// Layer numbers start at 1 and increase by one for each entry in dictionary enumeration order,
    /// so the six clips get layers 1 through 6, one each.
    /// </summary>
    private void SetUpAnimationsLayer()
    {
        int layer = 0;
        foreach (KeyValuePair<TkPianoAnimationEnum, string> item in pianoAnimationDic)
        {
            layer += 1;
            SetAnimationLayer(item.Value, layer);
        }
    }
}
