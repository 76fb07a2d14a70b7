/*
 * Base for UI elements that slide with DOTween between two anchored positions. Initialise caches
 * the RectTransform and applies the inspector starting state. The tweened and instant show and
 * hide variants all finish in OnShowComplete or OnHideComplete, which set isShowing, raise the
 * shown or hidden event and then run the callback. Showing activates the GameObject first, and
 * hiding can deactivate it at the end. Subclasses override the completion methods to switch input.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TkUIObject : MonoBehaviour
{
    public Action OnUIObjectShown;
    public Action OnUIObjectHidden;

    /// <summary>
    /// Anchored positions used as the targets for the shown and hidden states.
    /// </summary>
    [SerializeField] protected Vector3 showPosition = Vector3.zero;
    [SerializeField] protected Vector3 hidePosition = Vector3.zero;
    [SerializeField] protected float moveDuration = 1.0f;
    [SerializeField] private UIObjectStartingState startingState = UIObjectStartingState.NoAction;

    /// <summary>
    /// Cached in Initialise; the show and hide methods use it unguarded, so Initialise must run
    /// before them.
    /// </summary>
    protected RectTransform myUITransform;
    /// <summary>
    /// Every move kills the previous tween first, so a new show or hide replaces one in progress
    /// instead of competing with it.
    /// </summary>
    protected Tween moveTween;
    /// <summary>
    /// Set only on completion, so it stays false during a show tween and true during a hide tween.
    /// </summary>
    protected bool isShowing;

    public bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }

    public virtual void Initialise()
    {
        if (myUITransform == null)
        {
            myUITransform = this.GetComponent<RectTransform>();
        }

        HandleStartingState();
    }

    protected virtual void OnDestroy()
    {
        TkUtils.KillTween(moveTween);
    }

    /// <summary>
    /// Fetches the RectTransform lazily so it also works before Initialise, and returns zero when
    /// there is none.
    /// </summary>
    public Vector2 AnchoredPosition()
    {
        if (myUITransform == null)
        {
            myUITransform = this.GetComponent<RectTransform>();
        }

        return myUITransform != null ? myUITransform.anchoredPosition : Vector2.zero;
    }

    /// <summary>
    /// Activates the object before tweening so it is visible while moving in; the callback runs
    /// when the tween completes.
    /// </summary>
    public virtual void ShowObject(Action callback = null)
    {
        EnableUIObject();
        TkUtils.KillTween(moveTween);
        moveTween = myUITransform.DOAnchorPos(showPosition, moveDuration).OnComplete(() =>
        {
            OnShowComplete(callback);
        });
    }

    /// <summary>
    /// Does not activate the object; when disableGameObjectOnHide is true, the object is
    /// deactivated once the tween completes.
    /// </summary>
    public virtual void HideObject(Action callback = null, bool disableGameObjectOnHide = true)
    {
        TkUtils.KillTween(moveTween);
        moveTween = myUITransform.DOAnchorPos(hidePosition, moveDuration).OnComplete(() =>
        {
            OnHideComplete(callback, disableGameObjectOnHide);
        });
    }

    /// <summary>
    /// Snaps to the hidden position and completes synchronously, including the events and the
    /// callback.
    /// </summary>
    public virtual void HideObjectInstantly(Action callback = null, bool disableGameObjectOnHide = true)
    {
        TkUtils.KillTween(moveTween);
        myUITransform.anchoredPosition = hidePosition;
        OnHideComplete(callback, disableGameObjectOnHide);
    }

    public virtual void ShowObjectInstantly(Action callback = null)
    {
        EnableUIObject();
        TkUtils.KillTween(moveTween);
        myUITransform.anchoredPosition = showPosition;
        OnShowComplete(callback);
    }

    protected virtual void OnShowComplete(Action callback)
    {
        isShowing = true;
        SendShownEvent();
        HandleCallback(callback);
    }

    protected virtual void OnHideComplete(Action callback, bool disableGameObjectOnHide = true)
    {
        isShowing = false;

        if (disableGameObjectOnHide)
        {
            DisableUIObject();
        }

        SendHiddenEvent();
        HandleCallback(callback);
    }

    private void HandleCallback(Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// MoveIn snaps hidden but stays active and then tweens in; Hidden snaps and deactivates;
    /// HiddenAndActive snaps and stays active; Show snaps visible.
    /// </summary>
    private void HandleStartingState()
    {
        if (startingState == UIObjectStartingState.MoveIn)
        {
            HideObjectInstantly(null, false);
            ShowObject();
        }
        else if (startingState == UIObjectStartingState.Hidden)
        {
            HideObjectInstantly(null, true);
        }
        else if (startingState == UIObjectStartingState.HiddenAndActive)
        {
            HideObjectInstantly(null, false);
        }
        else if (startingState == UIObjectStartingState.Show)
        {
            ShowObjectInstantly();
        }
        else
        {
            // Assume that the destination position is already where it needs to be
            isShowing = true;
        }
    }

    private void EnableUIObject()
    {
        this.gameObject.SetActive(true);
    }

    private void DisableUIObject()
    {
        this.gameObject.SetActive(false);
    }

    private void SendShownEvent()
    {
        if (OnUIObjectShown != null)
        {
            OnUIObjectShown();
        }
    }

    private void SendHiddenEvent()
    {
        if (OnUIObjectHidden != null)
        {
            OnUIObjectHidden();
        }
    }

    // Referenced by the 'startingState' variable above.
    private enum UIObjectStartingState
    {
        NoAction = -1,
        MoveIn,
        Show,
        Hidden,
        HiddenAndActive
    }
}
