/*
 * Pressable UI element that routes EventTrigger pointer-down and pointer-up into press, hold and
 * release hooks, each gated by inputActivated. A press sets pressed, plays the effect and sound,
 * runs OnPressedAction and raises OnButtonPressed. While the element is pressed, Update runs the
 * held-down hook and event every frame, and release reverses the press. Input comes on when a show
 * completes and goes off at once on a hide. Turning input off while pressed first sends a
 * synthetic pointer-up so release handling runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TkUIPressableObject : TkUIObject
{
    public Action OnButtonPressed;
    public Action OnButtonHeldDown;
    public Action OnButtonReleased;

    [SerializeField] protected string pressedSoundName = "ui_button";

    protected EventTrigger eventTrigger;
    protected bool inputActivated = false;
    protected bool pressed = false;
    protected Selectable uiSelectable;
    protected Image[] imagesInObject;

    /// <summary>
    /// Created at field initialisation with the EventSystem current at that moment, and reused for
    /// every forced release.
    /// </summary>
    private PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

    /// <summary>
    /// Finds the selectable and trigger before base.Initialise, because the starting state may call
    /// ToggleInput, which uses them.
    /// </summary>
    public override void Initialise()
    {
        uiSelectable = this.GetComponentInChildren<Selectable>();
        eventTrigger = this.GetComponentInChildren<EventTrigger>();
        GetImageComponentsInChildren();
        SetUpInput();

        base.Initialise();
    }

    /// <summary>
    /// Without an EventTrigger the entries are discarded and the object never receives presses.
    /// </summary>
    protected virtual void SetUpInput()
    {
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => 
        {
            OnPressed((PointerEventData)data);
        });

        EventTrigger.Entry pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) => 
        {
            OnReleased((PointerEventData)data);
        });

        if (eventTrigger != null)
        {
            eventTrigger.triggers.Add(pointerDown);
            eventTrigger.triggers.Add(pointerUp);
        }
    }

    private void GetImageComponentsInChildren()
    {
        // There will probably only be one Image component in most cases, however, if we have a scenario where
        // there are multiple game objects with images (such as a smoke stone with a smoke and outer ring), we need to handle it appropriately.
        Image[] imagesInObject = this.GetComponentsInChildren<Image>();

        for (int i = 0; i < imagesInObject.Length; i++)
        {
            // Tagged images are nulled in place and then stripped, so only untagged images are
            // kept.
            bool ignoreInColorChange = imagesInObject[i].tag == "UIIgnoreChangeColor";
            imagesInObject[i] = ignoreInColorChange ? null : imagesInObject[i];
        }

        // Assigns the field; the local declared above shadows it.
        this.imagesInObject = TkUtils.RemoveAllNullsFromArray<Image>(imagesInObject);
    }

    public void SetPressedSoundName(string name)
    {
        pressedSoundName = name;
    }

    /// <summary>
    /// Effect and sound run before the subclass action, and listeners hear OnButtonPressed last.
    /// </summary>
    protected virtual void OnPressed(PointerEventData data)
    {
        if (inputActivated)
        {
            pressed = true;

            PlayPressedEffect();
            PlayPressedSound();
            OnPressedAction();
            SendObjectPressedEvent();
        }
    }

    protected virtual void OnReleased(PointerEventData data)
    {
        if (inputActivated)
        {
            pressed = false;

            StopPressedEffect();
            OnReleasedAction();
            SendObjectReleasedEvent();
        }
    }

    /// <summary>
    /// Fires every frame while held, so held-down listeners receive a stream of calls rather than
    /// one.
    /// </summary>
    protected virtual void Update()
    {
        if (pressed && inputActivated)
        {
            OnHeldDownAction();
            SendObjectHeldDownEvent();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CleanListeners();
    }

    /// <summary>
    /// Clears every trigger entry, including any not added by SetUpInput.
    /// </summary>
    protected virtual void CleanListeners()
    {
        if (eventTrigger != null)
        {
            eventTrigger.triggers.Clear();
        }
    }

    /// <summary>
    /// A held press is released first while input is still active, so the release path clears
    /// pressed and raises OnButtonReleased before the flag changes.
    /// </summary>
    public virtual void ToggleInput(bool on)
    {
        if (pressed)
        {
            ForceReleaseTouchFromUI();
        }

        inputActivated = on;

        if (uiSelectable != null)
        {
            uiSelectable.interactable = on;
        }
    }

    /// <summary>
    /// Input is cut before the hide tween starts.
    /// </summary>
    public override void HideObject(Action callback = null, bool disableGameObjectOnHide = true)
    {
        ToggleInput(false);
        base.HideObject(callback, disableGameObjectOnHide);
    }

    public override void HideObjectInstantly(Action callback = null, bool disableGameObjectOnHide = true)
    {
        ToggleInput(false);
        base.HideObjectInstantly(callback, disableGameObjectOnHide);
    }

    /// <summary>
    /// Input returns only after a tweened show finishes; the instant variant below turns it on up
    /// front.
    /// </summary>
    protected override void OnShowComplete(Action callback)
    {
        ToggleInput(true);
        base.OnShowComplete(callback);
    }

    public override void ShowObjectInstantly(Action callback = null)
    {
        ToggleInput(true);
        base.ShowObjectInstantly(callback);
    }

    protected virtual void PlayPressedEffect()
    {

    }

    protected virtual void StopPressedEffect()
    {

    }

    /// <summary>
    /// Skipped when no manager exists; otherwise the manager must have found a sound helper.
    /// </summary>
    protected virtual void PlayPressedSound()
    {
        if (TkUIManager.Instance != null)
        {
            TkUIManager.Instance.SoundHelper.PlaySound(pressedSoundName);
        }
    }

    /// <summary>
    /// Uses the stored pointerEventData, not the data from the real touch.
    /// </summary>
    private void ForceReleaseTouchFromUI()
    {
        if (eventTrigger != null)
        {
            ExecuteEvents.Execute(eventTrigger.gameObject, pointerEventData, ExecuteEvents.pointerUpHandler);
        }
    }

    // Send the event that the player interacted with this object
    protected virtual void SendObjectPressedEvent()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }
    }

    // Send the event that the player is still holding down this object
    protected virtual void SendObjectHeldDownEvent()
    {
        if (OnButtonHeldDown != null)
        {
            OnButtonHeldDown();
        }
    }

    // Send the event that the player released their interaction from the object
    protected virtual void SendObjectReleasedEvent()
    {
        if (OnButtonReleased != null)
        {
            OnButtonReleased();
        }
    }

    protected virtual void OnPressedAction()
    {
    }

    protected virtual void OnHeldDownAction()
    {
    }

    protected virtual void OnReleasedAction()
    {
    }
}
