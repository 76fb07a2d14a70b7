namespace ZenvoRix
{
    /// <summary>
    /// What DPTwist reports on each step of a two-finger twist, in degrees.
    /// </summary>
    public class DPTwistResult
    {
        /// <summary>
        /// How far the line between the fingers turned since the last step.
        /// </summary>
        public float deltaAngle;

        /// <summary>
        /// How far it turned since the twist began, within (-180, 180].
        /// </summary>
        public float accumulatedAngle;
    }
}
