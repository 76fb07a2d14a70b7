using System;

using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A DPHold gesture recognizes hold like gestures
    /// </summary>
    public class DPHold : DPGesture
    {
        /// <summary>
        /// Called when the gesture recognizes the hold event
        /// </summary>
        public event Action<float> OnHold;

        /// <summary>
        /// Called when the gesture recognizes the hold end event
        /// </summary>
        public event Action<float> OnHoldEnd;

        private readonly int requiredTouches;
        private readonly float minDuration;
        private readonly float allowedDistance;

        private float startTime;

        /// <summary>
        /// Construcs a hold gestures
        /// </summary>
        /// <param name="requiredNumberOfTouches">The required number of touches to recognize the gesture</param>
        /// <param name="minDurationToHold">The minimum seconds to hold</param>
        /// <param name="allowedDistanceToMove">The allowed distance each finger can move</param>
        public DPHold(int requiredNumberOfTouches = 1, float minDurationToHold = 0.5f, float allowedDistanceToMove = 1f)
        {
            requiredTouches = requiredNumberOfTouches;
            minDuration = minDurationToHold;
            allowedDistance = allowedDistanceToMove;
        }

        #region Protected Methods

        protected internal override void TouchDown(DPTouch touch)
        {
            if (state == DPGestureState.Idle)
            {
                // Touches keep being added while idle. If more arrive than requiredTouches, the
                // count passes the target and Began is never reached until a reset.
                trackedTouches.Add(touch);
                if (trackedTouches.Count == requiredTouches)
                {
                    startTime = Time.time;
                    SetState(DPGestureState.Began);
                }
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                if (state == DPGestureState.Began || state == DPGestureState.RecognizedAndStillRecognizing)
                {
                    // The screen pixel distance is converted to centimetres, as in the other gestures,
                    // so allowedDistance is compared to a centimetre value.
                    float distance = DPGestureRecognizer.ScreenPixelsToCM(Vector2.Distance(touch.startPosition, touch.touchPosition));
                    if (distance > allowedDistance)
                    {
                        // OnHoldEnd is raised only if OnHold already fired. A hold that fails
                        // before minDuration ends silently.
                        if (state == DPGestureState.RecognizedAndStillRecognizing && OnHoldEnd != null)
                        {
                            OnHoldEnd(Time.time - startTime);
                        }
                        SetState(DPGestureState.FailedOrEnded);
                    }
                    else if (state == DPGestureState.Began && Time.time > startTime + minDuration)
                    {
                        SetState(DPGestureState.RecognizedAndStillRecognizing);
                    }
                }
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                if (state == DPGestureState.RecognizedAndStillRecognizing && OnHoldEnd != null)
                {
                    OnHoldEnd(Time.time - startTime);
                }
                // Lifting any one tracked finger ends the whole hold.
                SetState(DPGestureState.FailedOrEnded);
            }
        }

        #endregion Protected Methods

        #region Overridden Methods

        protected override void TriggerEvent()
        {
            if (OnHold != null)
            {
                OnHold(Time.time - startTime);
            }
        }

        protected override void Reset()
        {
            base.Reset();
            trackedTouches.Clear();
        }

        #endregion Overridden Methods
    }
}
