// Stand-in for DOTween: the enums (DG.Tweening.Ease, LoopType, PathType, PathMode, RotateMode, AxisConstraint)
// and the callback delegates (TweenCallback, TweenCallback<T>).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Easing curves, in DOTween's order (Ease is serialized as a number). Unset means the default, OutQuad;
    /// the Flash variants and INTERNAL_Custom run as Linear, INTERNAL_Zero sits at the end value.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    /// <summary>
    /// How a looping tween repeats: from the start, back and forth, or adding up (run as Restart here).
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    /// <summary>
    /// How a path tween orients its target with SetLookAt: Ignore leaves the rotation alone; the 2D modes
    /// orient as Full3D does.
    /// </summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    /// <summary>
    /// Fast takes the shortest way to the end rotation; FastBeyond360 turns by the full euler difference.
    /// The axis-add modes run as Fast.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16
    }
}
