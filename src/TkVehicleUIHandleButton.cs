/*
 * Handle that rotates between the up and down quaternions on release and raises OnHandleMovedUp or
 * OnHandleMovedDown when the rotation completes. Releases during a rotation are ignored. With
 * autoToggleInput, input is off for the rotation and restored at its end. Update is emptied, so
 * holding the handle produces no held-down events.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TkVehicleUIHandleButton : TkUIPressableObject
{
    public Action OnHandleMovedUp;
    public Action OnHandleMovedDown;

    [SerializeField] private Quaternion upQuaternion;
    [SerializeField] private Quaternion downQuaternion;
    [SerializeField] private RectTransform handleObject;
    /// <summary>
    /// Starting orientation; it changes only when a rotation completes.
    /// </summary>
    [SerializeField] private bool isUp = true;
    [Tooltip("Automatically turn on and off input during the moving animation. Set to false if you need to control input yourself.")]
    [SerializeField] private bool autoToggleInput = true;

    private Tweener tweener;
    private bool isTransitioning = false;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TkUtils.KillTween(tweener);
    }

    protected override void Update()
    {
    }

    /// <summary>
    /// Reached through the base release path; the flag check drops clicks made mid-rotation.
    /// </summary>
    protected override void OnReleasedAction()
    {
        if (isTransitioning == false)
        {
            if (autoToggleInput)
            {
                ToggleInput(false);
            }

            MoveHandleOnClick();
        }
    }

    private void OnMoveComplete(bool movedUp, bool toggleInput = false)
    {
        isUp = movedUp;
        isTransitioning = false;

        if (toggleInput)
        {
            ToggleInput(true);
        }

        if (isUp)
        {
            if (OnHandleMovedUp != null)
            {
                OnHandleMovedUp();
            }
        }
        else
        {
            if (OnHandleMovedDown != null)
            {
                OnHandleMovedDown();
            }
        }
    }

    private void Move(Quaternion target, TweenCallback callback)
    {
        TkUtils.KillTween(tweener);
        isTransitioning = true;

        tweener = handleObject.DORotateQuaternion(target, moveDuration).OnComplete(() =>
        {
            callback();
        });
    }

    /// <summary>
    /// The callback reads isUp on completion, and since isUp changes only in OnMoveComplete it
    /// inverts the starting state: from up, the handle rotates down and completes with false.
    /// </summary>
    private void MoveHandleOnClick()
    {
        Move(isUp ? downQuaternion : upQuaternion, () => 
        {
            OnMoveComplete(!isUp, autoToggleInput);
        });
    }

    /// <summary>
    /// Turns input back on only if it interrupts a move that had turned it off.
    /// </summary>
    public void MoveDown()
    {
        // During a click rotation with autoToggleInput on, restoreInput is true; when the handle
        // is idle it is false, so input is left as it is.
        bool restoreInput = isTransitioning && autoToggleInput;
        Move(downQuaternion, () =>
        {
            OnMoveComplete(false, restoreInput);
        });
    }
}
