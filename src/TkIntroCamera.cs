/*
 * Moves the intro camera vertically with DOTween between the center view and a map-selection
 * height, raising one event as each move starts and another when it completes. Any running move is
 * killed first, so a new request replaces the old one midway.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TkIntroCamera : MonoBehaviour
{
    public Action OnMoveToCenterComplete;
    public Action OnMoveToMapSelectionComplete;
    public Action OnMovingToCenter;
    public Action OnMovingToMapSelection;

    [SerializeField]
    private float mapSelectionYPosition = 1000f;
    /// <summary>
    /// Used as the tween duration in seconds, not a speed: 2 means each move takes two seconds.
    /// </summary>
    [SerializeField]
    private float moveSpeed = 2f;
    [SerializeField]
    private Ease moveEase = Ease.Linear;

    private Tween moveTween;
    /// <summary>
    /// -1 means not yet recorded; TryInitialiseCenterPosition fills it on the first move to map
    /// selection, and MoveToCenter relies on that having run.
    /// </summary>
    private float splashScreenCenterPosition = -1;

    void OnDestroy()
    {
        TkUtils.KillTween(moveTween);
    }

    #region Move To Center
    public void MoveToMapSelection()
    {
        TkUtils.KillTween(moveTween);
        if(OnMovingToMapSelection != null)
        {
            OnMovingToMapSelection();
        }
        moveTween = transform.DOMoveY(mapSelectionYPosition, moveSpeed).SetEase(moveEase).OnComplete(()=> 
        {
            MoveToMapSelectionComplete();
        });

        TryInitialiseCenterPosition();
    }

    private void MoveToMapSelectionComplete()
    {
        if(OnMoveToMapSelectionComplete != null)
        {
            OnMoveToMapSelectionComplete();
        }
    }
    #endregion

    #region Move To Center Backup
    public void MoveToCenter()
    {
        TkUtils.KillTween(moveTween);
        if(OnMovingToCenter != null)
        {
            OnMovingToCenter();
        }
        moveTween = transform.DOMoveY(splashScreenCenterPosition, moveSpeed).SetEase(moveEase).OnComplete(()=>
        {
            MoveToCenterComplete();
        });
    }

    private void MoveToCenterComplete()
    {
        TkUtils.KillTween(moveTween);
        if(OnMoveToCenterComplete != null)
        {
            OnMoveToCenterComplete();
        }
    }

    private void TryInitialiseCenterPosition()
    {
        // Only the first call records the Y; after that the field is no longer -1 and stays fixed.
        if(splashScreenCenterPosition == -1)
        {
            splashScreenCenterPosition = transform.position.y;
        }
    }
    #endregion
}
