// Stand-in for DOTween: DG.Tweening.TweenExtensions (control) and TweenSettingsExtensions (settings that hand
// back the same tween, and the sequence builders).
namespace DG.Tweening
{
    /// <summary>
    /// Controls of a tween.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Kills the tween (OnKill); complete sends it to its end first (OnComplete). A killed tween, or none (null),
        /// is left alone, as in DOTween.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
            {
                return;
            }
            t.DoKill(complete);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && !t.complete;
        }

        /// <summary>
        /// The part played, 0 to 1: of all loops, or of the current loop.
        /// </summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float full = t.FullDuration;
            if (t.position >= full || t.duration <= 0f)
            {
                return 1f;
            }
            if (includeLoops && !float.IsPositiveInfinity(full))
            {
                return t.position / full;
            }
            return t.position % t.duration / t.duration;
        }
    }

    /// <summary>
    /// Settings of a tween, each handing back the tween itself.
    /// </summary>
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>
        /// Plays the tween loops times (-1: for ever; 0 counts as 1), each loop from the start.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        /// <summary>
        /// Plays the tween loops times (-1: for ever), Yoyo going back and forth.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        /// <summary>
        /// For path tweens: called with the index of each waypoint reached, 0 being where the path starts.
        /// </summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }

        /// <summary>
        /// Adds the tween at the end of the sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(s.duration, t);
        }

        /// <summary>
        /// Adds the tween at the start of the last one added.
        /// </summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Add(s.lastStart, t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.Add(atPosition, t);
        }
    }
}
