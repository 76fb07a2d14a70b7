using System;

using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A DPTap gesture recognizes single-finger, multiple-tap gestures
    /// </summary>
    public class DPTap : DPGesture
    {
        /// <summary>
        /// Called when the gesture recognizes a tap
        /// </summary>
        public event Action<int> OnTap;

        private readonly int requiredTaps;
        private readonly float maxDuration;
        private readonly float maxDistance;

        private float startTime;
        private int tapCount;

        /// <summary>
        /// Constructs a tap gesture
        /// </summary>
        /// <param name="requiredNumberOfTaps">The required number of taps to recognize the gesture</param>
        /// <param name="maxDurationOfTap">The maximum duration of the tap to recognize the gesture</param>
        /// <param name="maxDistanceOfTouch">The maxium distance in centimeters the touch can move during a tap to still reconize the tap</param>
        public DPTap(int requiredNumberOfTaps = 1, float maxDurationOfTap = 0.5f, float maxDistanceOfTouch = 1f)
        {
            requiredTaps = requiredNumberOfTaps;
            maxDuration = maxDurationOfTap;
            maxDistance = maxDistanceOfTouch;
        }

        #region Protected Methods

        protected internal override void TouchDown(DPTouch touch)
        {
            if (state == DPGestureState.Idle)
            {
                trackedTouches.Add(touch);
                startTime = Time.time;
                SetState(DPGestureState.Began);
            }
            else if (state == DPGestureState.Began)
            {
                // A new touch while Began only fails the gesture when the first tap's window has
                // passed. The extra touch is not tracked.
                if (Time.time > startTime + maxDuration && tapCount != 0 && tapCount < requiredTaps)
                {
                    // too long between taps, fail
                    SetState(DPGestureState.FailedOrEnded);
                }
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (trackedTouches.Contains(touch) && IsTouchOutsideOfRange(touch))
            {
                // moved too far away, this gesture is a failure
                SetState(DPGestureState.FailedOrEnded);
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            // Any touch up counts, tracked or not. The time window is measured from the first
            // touch down, so all required taps must fit within maxDuration.
            if (state == DPGestureState.Began && (Time.time <= startTime + maxDuration))
            {
                tapCount++;
                if (tapCount == requiredTaps)
                {
                    // When tapCount is still short of requiredTaps, it stays in Began and waits
                    // for the next tap.
                    SetState(DPGestureState.Recognized);
                }
            }
            else
            {
                SetState(DPGestureState.FailedOrEnded);
            }
        }

        #endregion Protected Methods

        #region Overridden Methods

        protected override void TriggerEvent()
        {
            if (OnTap != null)
            {
                // It passes the configured tap count, which equals tapCount at this point.
                OnTap(requiredTaps);
            }
            Reset();
        }

        protected override void Reset()
        {
            base.Reset();
            tapCount = 0;
            trackedTouches.Clear();
        }

        #endregion Overridden Methods

        #region Private Methods

        private bool IsTouchOutsideOfRange(DPTouch touch)
        {
            // The start-to-current offset is converted from pixels to centimetres before comparing
            // it with maxDistance.
            return DPGestureRecognizer.ScreenPixelsToCM((touch.startPosition - touch.touchPosition).magnitude) > maxDistance;
        }

        #endregion Private Methods
    }
}
