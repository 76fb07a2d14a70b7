using System;
using DG.Tweening;

/// <summary>
/// Duration and ease of a tween, set in the inspector.
/// </summary>
[Serializable]
public class TkDotweenAttributes
{
    public float duration;
    public Ease ease;
}
