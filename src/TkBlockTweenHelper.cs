/*
 * Wraps DOTween for one transform, keeping separate tween slots for movement, rotation, scale and
 * path. Starting a tween kills the previous one in its slot, so world and local moves replace each
 * other while a move and a rotation can run together. KillAllTweens stops all four slots.
 */
using DG.Tweening; 
using DG.Tweening.Plugins;
using UnityEngine;

/// <summary>
/// Handle move, rotate, scale and path tweens of a transform
/// </summary>
public class TkBlockTweenHelper
{
    private DG.Tweening.Tweener moveTween;
    private DG.Tweening.Tweener rotateTween;
    private DG.Tweening.Tweener scaleTween;
    private DG.Tweening.Tweener pathTween;

    private Transform targetTransform;

    public TkBlockTweenHelper(Transform transformToUse)
    {
        this.targetTransform = transformToUse;
    }
    public void KillAllTweens()
    {
        TkUtils.KillTween(moveTween, false);
        TkUtils.KillTween(rotateTween, false);
        TkUtils.KillTween(scaleTween, false);
        TkUtils.KillTween(pathTween, false);
    }
    public void DoMove(Vector3 targetPos, float duration, Ease ease = Ease.Linear, TweenCallback callback = null)
    {
        // Killing the previous move first keeps only one move tween driving the transform.
        TkUtils.KillTween(moveTween, false);
        // The callback is wrapped so that a null callback is simply skipped on completion.
        moveTween = targetTransform.DOMove(targetPos, duration).SetEase(ease).OnComplete(() => HandleCallback(callback));
    }

    public void DoLocalMove(Vector3 targetPos, float duration, Ease ease = Ease.Linear, TweenCallback callback = null)
    {
        TkUtils.KillTween(moveTween, false);
        moveTween = targetTransform.DOLocalMove(targetPos, duration).SetEase(ease).OnComplete(() => HandleCallback(callback));
    }

    public void DoLocalRotate(Vector3 targetEuler, float duration, Ease ease = Ease.Linear, TweenCallback callback = null)
    {
        TkUtils.KillTween(rotateTween, false);
        rotateTween = targetTransform.DOLocalRotate(targetEuler, duration).SetEase(ease).OnComplete(() => HandleCallback(callback));
    }

    public void DoScale(Vector3 targetScale, float duration, Ease ease = Ease.Linear, TweenCallback callback = null)
    {
        TkUtils.KillTween(scaleTween, false);
        scaleTween = targetTransform.DOScale(targetScale, duration).SetEase(ease).OnComplete(() => HandleCallback(callback));
    }

    public void DoPath(Vector3[] targetPath, float duration, Ease ease = Ease.Linear, float lookAt = 0f, PathType pathType = PathType.Linear, TweenCallback callback = null, TweenCallback onKillCallback = null)
    {
        TkUtils.KillTween(pathTween, false);

        // onKillCallback also runs when this path tween is killed early, for example by a later
        // DoPath or by KillAllTweens.
        pathTween = targetTransform.DOPath(targetPath, duration, pathType, PathMode.Full3D).SetEase(ease)
            .SetLookAt(lookAt).OnComplete(() => HandleCallback(callback)).OnKill(() => HandleCallback(onKillCallback));
    }

    /// <summary>
    /// Shared null check for every completion and kill callback.
    /// </summary>
    private void HandleCallback(TweenCallback callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}
