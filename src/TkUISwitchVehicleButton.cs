/*
 * Vehicle-switch button that moves between the selection panel's button points, either snapping or
 * tweening, and reparents to the point on arrival. Activation scales it up, plays its sound,
 * raises OnActivated and disables its input. Deactivation scales it back and restores input only
 * once normal game flow is enabled. In the tutorial, the unlock sequence lifts it above the mask,
 * bounces and shakes it, and the next press activates it and raises TutorialOnMovedToPanel.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TkUISwitchVehicleButton : TKUIBasicButton
{
    #region Editor_Variables
    [SerializeField]
    protected TkVehicleType targetVehicle;
    [SerializeField]
    private TkParticlePlayer particlePlayer;
    [SerializeField]
    private Vector2 activatedScale = new Vector2(1.15f, 1.15f);
    [SerializeField]
    private Ease scaleEase = Ease.OutBounce;
    #endregion //Editor_Variables

    #region Private_Variables
    public Action TutorialOnMovedToPanel;
    public Action<TkUISwitchVehicleButton> OnActivated;
    private readonly int shakeVibrato = 8;
    private readonly float shakeRandomness = 90.0f;
    private readonly float shakeZRotation = 10.0f;
    private readonly float tutorialScaleUp = 1.2f;
    private string activatedSoundName = string.Empty;
    private bool waitingForPressInTutotorial = default(bool);
    /// <summary>
    /// Set from tutorial completion in Initialise. While it is false, deactivation leaves input
    /// off.
    /// </summary>
    private bool enableNormalGameFlowFunctionality = true;
    private Tween scaleTween = null;
    private Tween rotateTween = null;
    private Sequence tutorialMoveSequence = null;
    private TKUIVehicleSelectionPanelButtonPoint panelPoint = null;
    #endregion //Private_Variables

    #region Properties
    public TkVehicleType GetTargetVehicle { get { return targetVehicle; } }
    #endregion //Properties

    #region Unity_Methods
    public override void Initialise()
    {
        base.Initialise();
        // PlayTutorialUnlockSequence appends to this sequence, so Initialise must run before it.
        tutorialMoveSequence = DOTween.Sequence();

        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }
        enableNormalGameFlowFunctionality = TkDataManager.Instance.IsTutorialCompleted;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillTweens();
    }
    #endregion //Unity_Methods

    #region Public_Methods
    public void SetActivatedSoundName(string name)
    {
        activatedSoundName = name;
    }

    public void SetPanelPoint(TKUIVehicleSelectionPanelButtonPoint point)
    {
        panelPoint = point;
    }

    public void ResetToDefaultPanelPoint(float speed = 0.0f, 
        bool moveByAnchor = false, 
        bool moveToPointOpenPosition = false)
    {
        // Without a default point set by SetPanelPoint, nothing moves.
        if(panelPoint != null)
        {
            DoPanelPointMovement(panelPoint, speed, moveByAnchor, moveToPointOpenPosition);
        }
    }

    public void AddToPanelPoint(TKUIVehicleSelectionPanelButtonPoint point, 
        bool changeParent = false, 
        float speed = 0.0f, 
        bool moveToPoint = true)
    {
        // Reparenting keeps the world position. panelPoint is not changed, so
        // ResetToDefaultPanelPoint still returns to the old default.
        if (changeParent)
        {
            this.transform.SetParent(point.transform, true);
        }
        if (moveToPoint)
        {
            DoPanelPointMovement(point, speed);
        }
    }

    private void OnMovedToPanelPosition(Transform parentTrans)
    {
        this.transform.SetParent(parentTrans, true);
    }

    private void DoPanelPointMovement(TKUIVehicleSelectionPanelButtonPoint point, 
        float speed = 0.0f, 
        bool moveByAnchor = false, 
        bool moveToPointOpenPosition = false)
    {
        TkUtils.KillTween(moveTween);
        // The open-position target always comes from the default panelPoint, whatever point is
        // passed. Otherwise the target is the point's world position plus its rect centre scaled
        // by lossyScale; for example, centre (20, 0) at scale 0.5 adds (10, 0).
        RectTransform panelPointTransform = point.transform as RectTransform;

        // This is where it is placed on the panel.
        Vector3 targetPos = moveToPointOpenPosition ?
            panelPoint.GetOpenedUIPosition() :
            panelPointTransform.position + new Vector3(panelPointTransform.rect.center.x * panelPointTransform.lossyScale.x,
                                           panelPointTransform.rect.center.y * panelPointTransform.lossyScale.y,
                                           0.0f);
        // speed is used as the tween duration in seconds, and zero or less snaps and reparents at
        // once.
        if (speed <= 0.0f)
        {
            myUITransform.position = targetPos;
            OnMovedToPanelPosition(panelPointTransform);
        }
        else
        {
            if (moveByAnchor)
            {
                // In both tween modes the reparent happens only on completion, so a killed tween
                // leaves the button under its old parent.
                moveTween = myUITransform.DOAnchorPos(targetPos, speed).OnComplete(() => { OnMovedToPanelPosition(panelPointTransform); });
            }
            else
            {
                moveTween = myUITransform.DOMove(targetPos, speed).OnComplete(() => { OnMovedToPanelPosition(panelPointTransform); });
            }
        }
    }

    public void OnVehicleActivatedEffect(bool playSound = true)
    {
        // Listeners, including the selection panel, run synchronously before input is switched
        // off.
        ToggleActiveScale(true);
        if (playSound)
        {
            PlayActivatedSound();
        }
        if(OnActivated != null)
        {
            OnActivated(this);
        }
        ToggleInput(false);
    }

    public void OnVehicleDeactivatedEffect()
    {
        ToggleActiveScale(false);
        TkUIManager.Instance.SoundHelper.StopSound(activatedSoundName);
        // Before tutorial completion, input stays off after deactivation until
        // EnableNormalGameFlowFunctionality is called.
        if (enableNormalGameFlowFunctionality)
        {
            ToggleInput(true);
        }
    }

    private void PlayActivatedSound()
    {
        TkUIManager.Instance.SoundHelper.PlaySound(activatedSoundName);
    }

    protected override void OnPressedAction()
    {
        // Outside the tutorial wait, a press does nothing here. A tutorial press stops the shake,
        // activates the button with its sound and then notifies the tutorial, and input ends off
        // because OnVehicleActivatedEffect disables it last.
        if (waitingForPressInTutotorial)
        {
            ToggleInput(false);
            PlayActivatedSound();
            StopShaking();
            waitingForPressInTutotorial = false;
            isShowing = true;
            ToggleInput(true);
            OnVehicleActivatedEffect(true);
            if(TutorialOnMovedToPanel != null)
            {
                TutorialOnMovedToPanel();
            }
        }
    }

    public void EnableNormalGameFlowFunctionality()
    {
        enableNormalGameFlowFunctionality = true;
    }

    public void ToggleActiveScale(bool on)
    {
        TkUtils.KillTween(scaleTween);
        // Tweens to activatedScale (1.15 by default) when on, or to 1 otherwise, over half a
        // second. Each call replaces the running scale tween.
        Vector2 targetScale = on ? activatedScale : Vector2.one;
        scaleTween = myUITransform.DOScale(targetScale, 0.5f).
            SetEase(scaleEase);
    }

    public void PlayTutorialUnlockSequence()
    {
        KillTweens();
        ToggleInput(false);
        // Reparents under the manager's ParentAfterMask, keeping world position, then scales to
        // 1.2 before the shake starts.
        base.transform.SetParent(TkUIManager.Instance.ParentAfterMask, true);
        var scaleUp = myUITransform.DOScale(Vector3.one * tutorialScaleUp, 0.5f).
            SetEase(Ease.OutBounce).
            OnComplete(() => { OnTutorialScaleComplete(); });
        tutorialMoveSequence.Append(scaleUp);
    }

    private void OnTutorialScaleComplete()
    {
        // A loop count of -1 repeats the 5-second shake until StopShaking or OnDestroy kills it.
        ShakeButton(5.0f, -1);
        waitingForPressInTutotorial = true;
        ToggleInput(true);
    }

    private void ShakeButton(float duration, int loops = 0)
    {
        TkUtils.KillTween(rotateTween);
        // The particle player is optional, as in Initialise.
        if (particlePlayer != null)
        {
            particlePlayer.Play(this.transform.position, Vector3.zero, Vector3.one);
        }
        rotateTween = myUITransform.DOShakeRotation(duration, 
            new Vector3(0.0f, 0.0f, shakeZRotation), 
            shakeVibrato, 
            shakeRandomness).
            SetLoops(loops);
    }

    private void StopShaking()
    {
        // Kills every tween, including any move, and restores the rotation and unit scale that the
        // shake and bounce changed.
        KillTweens();
        myUITransform.localRotation = Quaternion.identity;
        myUITransform.localScale = Vector3.one;
        if (particlePlayer != null)
        {
            particlePlayer.Stop();
        }
    }
    #endregion //Public_Methods

    #region Private_Methods
    private void KillTweens()
    {
        TkUtils.KillTween(moveTween);
        TkUtils.KillTween(rotateTween);
        TkUtils.KillTween(scaleTween);
        TkUtils.KillTween(tutorialMoveSequence);
    }
    #endregion //Private_Methods
}
