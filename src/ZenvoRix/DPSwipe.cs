/*
 * Recognizes a single-finger swipe. While the gesture is in Began, the path of one touch is
 * recorded point by point, and on each move or on release IsSwipeCompleted checks it against time,
 * straightness and length limits. A match sets Recognized, whose TriggerEvent reports direction,
 * velocity and end points and then resets the gesture; a release that does not match fails it.
 * Recognition can therefore happen in the middle of a move, before the finger lifts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// DPSwipe gesture
    /// </summary>
    public class DPSwipe : DPGesture
    {
        /// <summary>
        /// Called when a swipe is recognized
        /// </summary>
        public event Action<DPSwipeResult> OnSwipe;

        /// <summary>
        /// A path may be at most 10% longer than the straight line between its first and last
        /// points.
        /// </summary>
        private const float trueSwipeRatio = 1.1f;

        private readonly float maxTime;
        private readonly float minDistance;

        private float swipeVelocity;
        private float startTime;
        /// <summary>
        /// Screen positions of the followed touch, in order; cleared by Reset.
        /// </summary>
        private List<Vector2> touchPoints = new List<Vector2>();
        public SwipeDirection swipeDirection;

        /// <summary>
        /// Construc a swipe gesture
        /// </summary>
        /// <param name="minDistanceToSwipe">The minimum distance in centimeters to recognize the swipe</param>
        /// <param name="maxTimeToSwipe">The maximum seconds required to recognize the swipe</param>
        public DPSwipe(float minDistanceToSwipe = 1f, float maxTimeToSwipe = 0.5f)
        {
            minDistance = minDistanceToSwipe;
            maxTime = maxTimeToSwipe;
        }

        #region Private Methods

        private Vector2 StartPoint
        {
            // Both end points fall back to Vector2.zero when no point has been recorded.
            get { return (touchPoints == null || touchPoints.Count == 0) ? Vector2.zero : touchPoints[0]; }
        }

        private Vector2 EndPoint
        {
            get { return (touchPoints == null || touchPoints.Count == 0) ? Vector2.zero : touchPoints[touchPoints.Count - 1]; }
        }

        #endregion Private Methods

        #region Protected Methods

        protected internal override void TouchDown(DPTouch touch)
        {
            // The state becomes Began at once, so later touch downs are ignored and only this one
            // touch is followed until the gesture resets.
            if (state == DPGestureState.Idle)
            {
                trackedTouches.Add(touch);
                touchPoints.Add(touch.touchPosition);
                startTime = Time.time;
                SetState(DPGestureState.Began);
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (state == DPGestureState.Began && trackedTouches.Contains(touch))
            {
                touchPoints.Add(touch.touchPosition);
                if (IsSwipeCompleted())
                {
                    SetState(DPGestureState.Recognized);
                }
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            if (state == DPGestureState.Began && trackedTouches.Contains(touch))
            {
                touchPoints.Add(touch.touchPosition);
                if (IsSwipeCompleted())
                {
                    SetState(DPGestureState.Recognized);
                }
                else
                {
                    SetState(DPGestureState.FailedOrEnded);
                }
            }
        }

        #endregion Protected Methods

        #region Private Methods

        private bool IsSwipeCompleted()
        {
            // A maxTime of 0 or less turns off the time limit; a single point cannot form a swipe.
            if ((maxTime > 0 && Time.time - startTime > maxTime) || touchPoints.Count < 2)
            {
                return false;
            }

            // Example: a start of (0,0) and an end of (100,0) in pixels, with a middle point at
            // (50,30), give two segments of about 58.3 each. Their total of 116.6 exceeds 100 ×
            // 1.1 = 110, so the path is rejected as too curved.
            float distanceOfPerfectLine = Vector2.Distance(StartPoint, EndPoint);
            float totalDistance = 0f;
            for (int i = 1; i < touchPoints.Count; i++)
            {
                totalDistance += Vector2.Distance(touchPoints[i], touchPoints[i - 1]);
            }

            // if the total distance is way off perfect line, or the distanceOfPerfectLine is too small, fail it
            if (totalDistance > distanceOfPerfectLine * trueSwipeRatio || DPGestureRecognizer.ScreenPixelsToCM(distanceOfPerfectLine) < minDistance)
            {
                return false;
            }

            // Velocity is the whole path length in centimetres divided by the seconds since touch
            // down.
            swipeVelocity = (DPGestureRecognizer.ScreenPixelsToCM(totalDistance) / (Time.time - startTime));

            Vector2 swipeDelta = EndPoint - StartPoint;
            swipeDelta.Normalize();
            float angle = Mathf.Atan2(swipeDelta.y, swipeDelta.x) * Mathf.Rad2Deg;
            if (angle < 0)
            {
                // Maps the -180 to 180 degree output of Atan2 onto 0 to 360.
                angle = 360 + angle;
            }

            // normalize so that looking at the screen: up=270, right=360, left=180, down=90
            angle = 360 - angle;

            // determine which direction we swiped
            swipeDirection = GetDirection(angle);
            return true;
        }

        private SwipeDirection GetDirection(float swipeAngle)
        {
            SwipeDirection direction;

            // Worked cases after the flip above: (1,0) gives 0, then 360, matching no range and
            // falling to Right; (0,1) gives 90, then 270, which is Up; (0,-1) gives 270, then 90,
            // which is Down; (-1,0) stays 180, which is Left; (1,1) gives 315, which is UpRight.
            float up = 315;
            float upleft = 270;
            float left = 225;
            float downleft = 180;
            float down = 135;
            float downright = 90;
            float right = 45;
            float threshold = 22.5f;

            // The ranges are checked in order and include both ends, so a boundary angle such as
            // 292.5 goes to the first match, UpRight.
            if (IsAngleInRange(swipeAngle, up, threshold))
            {
                direction = SwipeDirection.UpRight;
            }
            else if (IsAngleInRange(swipeAngle, upleft, threshold))
            {
                direction = SwipeDirection.Up;
            }
            else if (IsAngleInRange(swipeAngle, left, threshold))
            {
                direction = SwipeDirection.UpLeft;
            }
            else if (IsAngleInRange(swipeAngle, downleft, threshold))
            {
                direction = SwipeDirection.Left;
            }
            else if (IsAngleInRange(swipeAngle, down, threshold))
            {
                direction = SwipeDirection.DownLeft;
            }
            else if (IsAngleInRange(swipeAngle, downright, threshold))
            {
                direction = SwipeDirection.Down;
            }
            else if (IsAngleInRange(swipeAngle, right, threshold))
            {
                direction = SwipeDirection.DownRight;
            }
            else
            {
                // Angles below 22.5 or above 337.5 land here, including 360 for a purely rightward
                // swipe.
                direction = SwipeDirection.Right;
            }
            return direction;
        }

        private bool IsAngleInRange(float angle, float referenceAngle, float delta)
        {
            return angle >= referenceAngle - delta && angle <= referenceAngle + delta;
        }

        #endregion Private Methods

        #region Overridden Methods

        protected override void TriggerEvent()
        {
            DPSwipeResult swipeResult = new DPSwipeResult();
            swipeResult.swipeDirection = swipeDirection;
            swipeResult.velocity = swipeVelocity;
            swipeResult.startPoint = StartPoint;
            swipeResult.endPoint = EndPoint;

            if (OnSwipe != null)
            {
                OnSwipe(swipeResult);
            }
            // Reset returns the gesture to Idle right after Recognized, so the next touch down can
            // start a new swipe.
            Reset();
        }

        protected override void Reset()
        {
            base.Reset();
            trackedTouches.Clear();
            touchPoints.Clear();
        }

        #endregion Overridden Methods
    }
}
