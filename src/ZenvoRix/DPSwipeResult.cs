using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// The eight directions a swipe is sorted into, as seen on the screen.
    /// </summary>
    public enum SwipeDirection
    {
        Up,
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }

    /// <summary>
    /// What DPSwipe reports when a swipe is recognized.
    /// </summary>
    public class DPSwipeResult
    {
        public SwipeDirection swipeDirection;

        /// <summary>
        /// Centimeters per second along the finger's whole path.
        /// </summary>
        public float velocity;

        /// <summary>
        /// Screen points where the swipe began and where it was recognized.
        /// </summary>
        public Vector2 startPoint;
        public Vector2 endPoint;
    }
}
