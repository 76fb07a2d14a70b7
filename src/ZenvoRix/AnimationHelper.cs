using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Helpers for legacy Animation components.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Sets the play speed of every clip state of the animation; 0 holds it where it is.
        /// </summary>
        public static void SetPlaySpeed(Animation animation, float speed)
        {
            foreach (AnimationState state in animation)
            {
                state.speed = speed;
            }
        }
    }
}
