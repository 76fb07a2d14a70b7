// Stand-in for DOTween: the shortcuts of DG.Tweening for Rigidbody (the physics module), Material and
// RectTransform (the UI module), written against the engine stand-in's members for them.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        #region rigidbody

        /// <summary>
        /// Moves the rigidbody through MovePosition, from its position when the tween starts.
        /// </summary>
        public static Tweener DOMove(this Rigidbody target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, target.MovePosition, endValue, snapping);
        }

        public static Tweener DOMoveY(this Rigidbody target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.position, target.MovePosition, 1, endValue, snapping);
        }

        /// <summary>
        /// Turns the rigidbody through MoveRotation, from its rotation when the tween starts.
        /// </summary>
        public static Tweener DORotate(this Rigidbody target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return ToRotation(target, duration, () => target.rotation, target.MoveRotation, endValue, mode);
        }

        #endregion rigidbody

        #region material

        /// <summary>
        /// Fades the alpha of the material's colour property.
        /// </summary>
        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            return To(target, duration, () => target.GetColor(property).a, alpha =>
            {
                Color color = target.GetColor(property);
                color.a = alpha;
                target.SetColor(property, color);
            }, endValue);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return To(target, duration, () => target.GetFloat(property), value => target.SetFloat(property, value), endValue);
        }

        #endregion material

        #region rect transform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, value => target.anchoredPosition = value, endValue, snapping);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ToAxis(target, duration, () => target.anchoredPosition, value => target.anchoredPosition = value, 0, endValue, snapping);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition3D, value => target.anchoredPosition3D = value, endValue, snapping);
        }

        #endregion rect transform
    }
}
