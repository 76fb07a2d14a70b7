/*
 * Tweens a mesh ring's scale to a requested radius. On each update it divides a thickness factor
 * by the current scale, so the stroke does not thicken as the ring grows.
 */
using UnityEngine;
using DG.Tweening;

public class TkUICircle : MonoBehaviour
{
    #region Private_Variables
    private MeshRenderer meshRenderer;
    private float circleRadius = default(float);
    private string radiusString = "_Radius";
    private string thicknessString = "_Thickness";
    private float thicknessFactor = 10f;
    private Tweener circleTweener = null;
    #endregion //Private_Variables

    #region Public_Methods
    public void Initialise()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // The material's starting radius is the divisor in TweenScaleCircle, so Initialise must
        // run first.
        circleRadius = meshRenderer.material.GetFloat(radiusString);
    }

    public void TweenScaleCircle(float scaleSize, float tweenDuration)
    {
        TkUtils.KillTween(circleTweener);
        // Example: base radius 50 and scaleSize 2000 give scale 40 and thickness 10 / 40 = 0.25.
        // Scales of zero or below set thickness 0.
        circleTweener = transform.transform.DOScale(Vector3.one * scaleSize / circleRadius, tweenDuration).
            OnUpdate(() => { OnUpdateCircleSize(); });
    }
    #endregion //Public_Methods

    #region Private_Methods
    private void OnUpdateCircleSize()
    {
        float thickness;
        Vector3 localScale = transform.localScale;
        if (localScale.x > 0)
        {
            thickness = thicknessFactor / transform.localScale.x;
        }
        else
        {
            thickness = 0;
        }
        meshRenderer.material.SetFloat(thicknessString, thickness);
    }

    void OnDestroy()
    {
        TkUtils.KillTween(circleTweener);
    }
    #endregion //Private_Methods
}
