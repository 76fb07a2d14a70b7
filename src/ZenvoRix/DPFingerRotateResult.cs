namespace ZenvoRix
{
    /// <summary>
    /// The way a finger turns on the screen: Right is clockwise, Left counter-clockwise.
    /// </summary>
    public enum RotateDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// What DPFingerRotate reports while one finger draws a circle, in degrees.
    /// </summary>
    public class DPFingerRotateResult
    {
        /// <summary>
        /// How far the finger's heading turned in the last step (positive to the right).
        /// </summary>
        public float deltaAngle;

        /// <summary>
        /// The sum of the steps since the finger touched down.
        /// </summary>
        public float accumulatedAngle;

        public RotateDirection rotateDirection;

        /// <summary>
        /// Degrees per second since the rotation was recognized.
        /// </summary>
        public float rotateValocity;
    }
}
