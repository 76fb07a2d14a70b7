// Stand-in for DOTween: DG.Tweening.ShortcutExtensions for Transform and Component (DOMove, DOLocalRotate,
// DOScale, DOLookAt, shakes, DOKill), and the tweeners they are built from.
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of engine objects; the object is the tween's target, for DOKill.
    /// </summary>
    public static partial class ShortcutExtensions
    {
        #region transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, value => target.position = value, endValue, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.position, value => target.position = value, 1, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, value => target.localPosition = value, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.localPosition, value => target.localPosition = value, 0, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.localPosition, value => target.localPosition = value, 1, endValue, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.localPosition, value => target.localPosition = value, 2, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, value => target.localScale = value, endValue, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return ToRotation(target, duration, () => target.localRotation, value => target.localRotation = value, endValue, mode);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return ToRotation(target, duration, () => target.rotation, value => target.rotation = value, start => endValue);
        }

        /// <summary>
        /// Turns the target to look at a point (from where it is when the tween starts); a constraint other than
        /// None turns it about that axis only.
        /// </summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            return ToRotation(target, duration, () => target.rotation, value => target.rotation = value, start =>
            {
                Vector3 direction = towards - target.position;
                if (direction.sqrMagnitude < 1e-10f)
                {
                    return start;
                }
                Quaternion look = Quaternion.LookRotation(direction, up ?? Vector3.up);
                if (axisConstraint == AxisConstraint.None)
                {
                    return look;
                }
                Vector3 euler = start.eulerAngles;
                int axis = axisConstraint == AxisConstraint.X ? 0 : (axisConstraint == AxisConstraint.Y ? 1 : 2);
                euler[axis] = look.eulerAngles[axis];
                return Quaternion.Euler(euler);
            });
        }

        /// <summary>
        /// Shakes the local rotation by up to strength degrees per axis, vibrato shakes a second, and ends at the
        /// rotation it started from.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Quaternion start = Quaternion.identity;
            return Shake(target, duration, strength, vibrato, randomness, fadeOut, () => start = target.localRotation, offset => target.localRotation = start * Quaternion.Euler(offset));
        }

        /// <summary>
        /// Shakes the local scale by up to strength, vibrato shakes a second, and ends at the scale it started from.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            return Shake(target, duration, Vector3.one * strength, vibrato, randomness, fadeOut, () => start = target.localScale, offset => target.localScale = start + offset);
        }

        #endregion transform

        /// <summary>
        /// Kills the tweens whose target is this component (the transform, rigidbody ... given to a shortcut).
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        #region tweeners

        internal static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener tweener = new Tweener();
            tweener.target = target;
            tweener.duration = duration;
            tweener.startup = startup;
            tweener.apply = apply;
            return tweener;
        }

        /// <summary>
        /// From the value when the tween starts to the end value; snapping rounds to whole numbers.
        /// </summary>
        internal static Tweener To(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = getter(), eased =>
            {
                Vector3 value = Vector3.LerpUnclamped(start, endValue, eased);
                setter(snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value);
            });
        }

        internal static Tweener To(object target, float duration, Func<float> getter, Action<float> setter, float endValue)
        {
            float start = 0f;
            return Make(target, duration, () => start = getter(), eased => setter(Mathf.LerpUnclamped(start, endValue, eased)));
        }

        /// <summary>
        /// One axis (0 x, 1 y, 2 z) of a vector; the other two are left as they are at each step.
        /// </summary>
        internal static Tweener ToAxis(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, int axis, float endValue, bool snapping)
        {
            return To(target, duration, () => getter()[axis], value =>
            {
                Vector3 vector = getter();
                vector[axis] = snapping ? Mathf.Round(value) : value;
                setter(vector);
            }, endValue);
        }

        /// <summary>
        /// To euler angles: Fast the shortest way, FastBeyond360 by the whole difference of the euler angles.
        /// </summary>
        internal static Tweener ToRotation(object target, float duration, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, RotateMode mode)
        {
            if (mode != RotateMode.FastBeyond360)
            {
                return ToRotation(target, duration, getter, setter, start => Quaternion.Euler(endValue));
            }
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = getter().eulerAngles, eased => setter(Quaternion.Euler(Vector3.LerpUnclamped(start, endValue, eased))));
        }

        /// <summary>
        /// The shortest way to an end rotation worked out from the start rotation.
        /// </summary>
        internal static Tweener ToRotation(object target, float duration, Func<Quaternion> getter, Action<Quaternion> setter, Func<Quaternion, Quaternion> end)
        {
            Quaternion start = Quaternion.identity;
            Quaternion endValue = Quaternion.identity;
            return Make(target, duration, () =>
            {
                start = getter();
                endValue = end(start);
            }, eased => setter(Quaternion.SlerpUnclamped(start, endValue, eased)));
        }

        /// <summary>
        /// Offsets through random shake points (alternating sides, each axis up to its strength, randomness
        /// 0 to 180 taking up to that share off), fading out if asked, back to zero at the end. Linear by default.
        /// </summary>
        private static Tweener Shake(object target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, Action startup, Action<Vector3> apply)
        {
            Vector3[] points = null;
            Tweener tweener = Make(target, duration, () =>
            {
                startup();
                int count = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[count + 1];
                float least = 1f - Mathf.Clamp(randomness, 0f, 180f) / 180f;
                for (int i = 1; i < count; i++)
                {
                    float size = (i % 2 == 1 ? 1f : -1f) * (fadeOut ? 1f - (float)i / count : 1f);
                    points[i] = new Vector3(strength.x * Random.Range(least, 1f), strength.y * Random.Range(least, 1f), strength.z * Random.Range(least, 1f)) * size;
                }
            }, eased =>
            {
                float at = Mathf.Clamp01(eased) * (points.Length - 1);
                int index = Math.Min((int)at, points.Length - 2);
                apply(Vector3.LerpUnclamped(points[index], points[index + 1], at - index));
            });
            tweener.easeType = Ease.Linear;
            return tweener;
        }

        #endregion tweeners
    }
}
