namespace ZenvoRix
{
    /// <summary>
    /// What DPPinch reports on each step of a pinch.
    /// </summary>
    public class DPPinchResult
    {
        /// <summary>
        /// The change of the fingers' distance since the last step, as a fraction of their distance
        /// when the pinch began: positive when they spread, negative when they close.
        /// </summary>
        public float deltaScale;

        /// <summary>
        /// The fingers' distance now over their distance when the pinch began: 1 is unchanged, 2 is
        /// twice as far apart.
        /// </summary>
        public float accumulatedScale;
    }
}
