/*
 * Back button that needs two presses to leave: the first plays a click and shakes the button as a
 * prompt, and a second press before the shake ends loads the start scene. Presses are ignored
 * while the IAP panel is open.
 */
using UnityEngine;
using DG.Tweening;
using System;
using DRATEREX.Base;

public class TkMainUIBackButton : TkMainUIButton
{
    #region Variables
    [SerializeField]
    private int totalShakes = 3;
    [SerializeField]
    private float shakeAngle = 3f;

    private bool onFirstPress;

    private Tween shakeTween;
    #endregion

    public override void Initialise()
    {
        base.Initialise();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TkUtils.KillTween(shakeTween);
    }

    protected override void OnPressedAction()
    {
        if(TkIAPHelper.Instance.IsOpen)
        {
            return;
        }
        if(onFirstPress)
        {
            TkUIManager.Instance.SoundHelper.PlaySound("ui_back_button");
            CancelFirstPress();
            ToggleInput(false);
            ZenvoRix.Loader.LoadScene("start");
        }
        else
        {
            TkUIManager.Instance.SoundHelper.PlaySound("ui_button");
            OnFirstPressAction();
        }
    }

    protected override void PlayPressedSound()
    {
        //No use
    }

    #region First Press Action
    private void OnFirstPressAction()
    {
        // Each yoyo loop takes 0.2 seconds, so with totalShakes 3 the prompt lasts 0.6 seconds and
        // ends rotated to shakeAngle; CancelFirstPress then resets the angle and re-arms the first
        // press.
        TkUtils.KillTween(shakeTween);
        onFirstPress = true;
        //Go Back
        shakeTween = myUITransform.DOLocalRotate(new Vector3(0, 0, shakeAngle), 0.2f).SetLoops(totalShakes, LoopType.Yoyo).OnComplete(()=> 
        {
            //Go Back Base On First Press Time
            CancelFirstPress();
        });;
    }

    private void CancelFirstPress()
    {
        TkUtils.KillTween(shakeTween);
        myUITransform.localEulerAngles = Vector3.zero;
        // Calls the base effect stop directly, because this class's own override is empty.
        base.StopPressedEffect();
        onFirstPress = false;
    }
    #endregion

    protected override void StopPressedEffect()
    {
        //No use
    }
    #region Cheat Function
    public void PressBackButton()
    {
        OnPressedAction();
    }
    #endregion
}
