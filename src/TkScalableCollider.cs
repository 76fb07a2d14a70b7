/*
 * Tweens this object's local scale and position with DOTween, moving between the values captured
 * by Initialise and the serialized target values.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TkScalableCollider : MonoBehaviour
{
    [SerializeField]
    private Vector3 scaledSize;

    [SerializeField]
    private Vector3 scaledPosition;

    private Vector3 defaultSize;

    private Vector3 defaultPosition;

    private Tween scaleTween;
    private Tween moveTween;

    public void Initialise()
    {
        defaultSize = transform.localScale;
        defaultPosition = transform.localPosition;
    }

    private void OnDestroy()
    {
        TkUtils.KillTween(scaleTween);
        TkUtils.KillTween(moveTween);
    }

    public void ScaleCollider(float duration = 0)
    {
        ChangeScale(scaledSize, scaledPosition, duration);
    }

    /// <summary>
    /// Before Initialise has run, the stored defaults are zero vectors, so a reset would shrink the
    /// object to nothing at the local origin.
    /// </summary>
    public void ResetCollider(float duration = 0)
    {
        ChangeScale(defaultSize, defaultPosition, duration);
    }

    private void ChangeScale(Vector3 targetScale, Vector3 targetPos, float duration)
    {
        // Running tweens are killed first so an earlier transition cannot keep moving the object
        // toward the other state.
        TkUtils.KillTween(scaleTween);
        TkUtils.KillTween(moveTween);

        scaleTween = transform.DOScale(targetScale, duration);
        moveTween = transform.DOLocalMove(targetPos, duration);
    }
}
