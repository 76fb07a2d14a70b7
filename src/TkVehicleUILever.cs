/*
 * Slider-backed lever that tilts its graphic with the slider value while held and reports the
 * value through OnLeverHeldDown every frame. On release it can tween the graphic back to neutral
 * and ease the slider toward it on each tween update, reporting values if asked to. Release also
 * plays a release sound and stops the move sound. The move sound starts when the value changes
 * while the lever is pressed and no sound of that name is playing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TkVehicleUILever : TkUIPressableObject
{
    public Action<float> OnLeverHeldDown;
    public Action OnLeverRelease;

    /// <summary>
    /// With the default limits, Lerp(45, -45, 0.5) puts the graphic at 0 degrees.
    /// </summary>
    private const float neutralValue = 0.5f;

    [SerializeField] private bool sendLeverValuesOnRelease;
    [SerializeField] private float minSpriteRotation = -45.0f;
    [SerializeField] private float maxSpriteRotation = 45.0f;
    [SerializeField] private Image sliderGraphic;
    [SerializeField] private bool resetOnRelease = true;
    [SerializeField] private float rotateToNeutralDuration = 0.5f;
    [SerializeField] private Ease rotateToNeutralEase = Ease.OutBounce;

    protected Slider slider;

    private Tweener tweener;
    private string moveSoundName = String.Empty;
    private int movingSoundId = -1;

    public override void Initialise()
    {
        base.Initialise();

        // uiSelectable must be a Slider, or slider is null and the next line throws; removing
        // before adding keeps a single subscription if Initialise runs again.
        slider = uiSelectable as Slider;
        slider.onValueChanged.RemoveListener(OnValueChanged);
        slider.onValueChanged.AddListener(OnValueChanged);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        tweener.Kill(false);

        if (slider != null)
        {
            slider.onValueChanged.RemoveListener(OnValueChanged);
        }
    }

    public void SetSoundMoveSoundName(string name)
    {
        moveSoundName = name;
    }

    /// <summary>
    /// Replaces the base event, so holding reports the slider value through OnLeverHeldDown instead
    /// of OnButtonHeldDown.
    /// </summary>
    protected override void SendObjectHeldDownEvent()
    {
        if (OnLeverHeldDown != null)
        {
            OnLeverHeldDown(slider.value);
        }
    }

    protected override void OnPressedAction()
    {
        // Finishes any return tween at once so that dragging takes over from a settled graphic.
        tweener.Kill(true);
    }

    protected override void OnHeldDownAction()
    {
        UpdateSpriteRotationOnDrag();
    }

    private void UpdateSpriteRotationOnDrag()
    {
        // Value 0 maps to maxSpriteRotation and value 1 to minSpriteRotation; with the defaults,
        // 0.25 gives 22.5 degrees.
        float valueOnCurve = Mathf.Lerp(maxSpriteRotation, minSpriteRotation, slider.value);
        sliderGraphic.rectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, valueOnCurve);
    }

    protected override void OnReleasedAction()
    {
        base.OnReleasedAction();

        if (resetOnRelease)
        {
            MoveSliderGraphic(neutralValue, sendLeverValuesOnRelease);
        }

        if (OnLeverRelease != null)
        {
            OnLeverRelease();
        }

        // The release sound plays on every release, and then the tracked move sound is stopped.
        TkUIManager.Instance.SoundHelper.PlaySound("ui_lever");
        TkUIManager.Instance.SoundHelper.StopSound(movingSoundId, 0.0f);
    }

    protected virtual void OnValueChanged(float value)
    {
        // The stored id is replaced only when a new move sound actually starts.
        if (pressed && TkUIManager.Instance.SoundHelper.IsPlaying(moveSoundName) == false)
        {
            movingSoundId = TkUIManager.Instance.SoundHelper.PlaySound(moveSoundName);
        }
    }

    private void MoveSliderGraphic(float target, bool sendEvents)
    {
        tweener.Kill(true);

        float valueOnCurve = Mathf.Lerp(maxSpriteRotation, minSpriteRotation, target);

        // The graphic rotation follows the ease, while the slider value is moved separately on
        // each update.
        tweener = sliderGraphic.rectTransform
            .DOLocalRotate(new Vector3(0.0f, 0.0f, valueOnCurve), rotateToNeutralDuration)
            .SetEase(rotateToNeutralEase)
            .OnUpdate(() => 
        {
            MoveLeverToValue(target, sendEvents);
        });
    }

    private void MoveLeverToValue(float target, bool sendEvents)
    {
        // rotateToNeutralDuration is the Lerp factor on each update, so with 0.5 a value of 1
        // heading for 0.5 goes to 0.75, then 0.625; a factor of 1 or more snaps at once.
        slider.value = Mathf.Lerp(slider.value, target, rotateToNeutralDuration);

        if (sendEvents)
        {
            SendObjectHeldDownEvent();
        }
    }

    /// <summary>
    /// slider.maxValue is passed as the Lerp t, which is clamped, so the graphic reaches
    /// minSpriteRotation whenever maxValue is 1 or more.
    /// </summary>
    public void MoveToMaxValue(bool sendEvents)
    {
        tweener.Kill(true);
        MoveSliderGraphic(slider.maxValue, sendEvents);
    }

    public void MoveToMinValue(bool sendEvents)
    {
        tweener.Kill(true);
        MoveSliderGraphic(slider.minValue, sendEvents);
    }
}
