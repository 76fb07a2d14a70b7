/*
 * Follows two touches and reports how the distance between them changes, in centimetres. The
 * second touch down records a starting distance, and a move that changes it by at least
 * minScaleDistance begins the pinch and fires OnPinchStart. Each later move computes deltaScale
 * and goes through SetState, whose TriggerEvent fills the shared result and fires OnPinch. Lifting
 * either finger fires OnPinchEnd once a pinch is underway.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A gesture which recognizes pinches. Zoom both in and out!
    /// </summary>
    public class DPPinch : DPGesture
    {
        /// <summary>
        /// Called when a user starts a pinch
        /// </summary>
        public event Action<DPPinchResult> OnPinchStart;

        /// <summary>
        /// Called when a pinch has occured
        /// </summary>
        public event Action<DPPinchResult> OnPinch;

        /// <summary>
        /// Called when a pinch ends
        /// </summary>
        public event Action<DPPinchResult> OnPinchEnd;

        private readonly float minScaleDistance;

        private float deltaScale;
        private float initialDistance;
        private float firstDistance;
        private float previousDistance;

        /// <summary>
        /// One result instance is refilled and passed to every event, so handlers receive the same
        /// object each time.
        /// </summary>
        private DPPinchResult pinchResult = new DPPinchResult();

        /// <summary>
        /// Creates the gesture
        /// </summary>
        /// <param name="minScaleDistanceToRecognize">The minimum required distance between fingers to recognize the gesture</param>
        public DPPinch(float minScaleDistanceToRecognize = 0f)
        {
            minScaleDistance = minScaleDistanceToRecognize;
        }

        #region Protected Methods

        protected internal override void TouchDown(DPTouch touch)
        {
            // Only the first two touches pressed while Idle are followed; further fingers are
            // ignored.
            if (state == DPGestureState.Idle && trackedTouches.Count < 2)
            {
                trackedTouches.Add(touch);
                if (trackedTouches.Count == 2)
                {
                    firstDistance = DistanceBetweenTouches();
                }
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                if (trackedTouches.Count == 2)
                {
                    if (state == DPGestureState.Idle)
                    {
                        // With the default threshold of 0, the first move of either finger starts
                        // the pinch.
                        if (Mathf.Abs(DistanceBetweenTouches() - firstDistance) >= minScaleDistance)
                        {
                            deltaScale = 0f;
                            // The distance at the moment the pinch begins, not firstDistance,
                            // becomes the base for every later scale value.
                            initialDistance = DistanceBetweenTouches();
                            previousDistance = initialDistance;
                            // Began does not trigger OnPinch through SetState, so this move only
                            // reports the start, with a scale of 1.
                            SetState(DPGestureState.Began);
                            if (OnPinchStart != null)
                            {
                                pinchResult.deltaScale = deltaScale;
                                pinchResult.accumulatedScale = 1;
                                OnPinchStart(pinchResult);
                            }
                        }
                    }
                    else if (state == DPGestureState.RecognizedAndStillRecognizing || state == DPGestureState.Began)
                    {
                        float currentDistance = DistanceBetweenTouches();
                        // Example: initialDistance 2 cm, previousDistance 2 cm and currentDistance
                        // 2.5 cm give deltaScale 0.25; TriggerEvent then reports accumulatedScale
                        // 2.5 / 2 = 1.25.
                        deltaScale = (currentDistance - previousDistance) / initialDistance;
                        previousDistance = currentDistance;
                        SetState(DPGestureState.RecognizedAndStillRecognizing);
                    }
                }
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                trackedTouches.Remove(touch);
                // A pinch that has only reached Began, with no move after it, ends without
                // OnPinchEnd.
                if (state == DPGestureState.RecognizedAndStillRecognizing && OnPinchEnd != null)
                {
                    OnPinchEnd(pinchResult);
                }
                // If one finger is still down, the gesture returns to Idle without Reset and keeps
                // that touch, so a new second finger can start another pinch from a fresh
                // firstDistance.
                if (trackedTouches.Count == 1)
                {
                    SetState(DPGestureState.Idle);
                }
                else
                {
                    SetState(DPGestureState.FailedOrEnded);
                }
            }
        }

        #endregion Protected Methods

        #region Overridden Methods

        protected override void TriggerEvent()
        {
            pinchResult.deltaScale = deltaScale;
            pinchResult.accumulatedScale = DistanceBetweenTouches() / initialDistance;
            if (OnPinch != null)
            {
                OnPinch(pinchResult);
            }
        }

        protected override void Reset()
        {
            base.Reset();

            trackedTouches.Clear();
            deltaScale = 0;
            initialDistance = 0;
            firstDistance = 0;
            previousDistance = 0;
        }

        #endregion Overridden Methods

        #region Private Methods

        private float DistanceBetweenTouches()
        {
            float tempDistance = Vector2.Distance(trackedTouches[0].touchPosition, trackedTouches[1].touchPosition);
            // The pixel distance is kept at 0.0001 or more, so initialDistance, which is used as a
            // divisor, is never zero.
            return DPGestureRecognizer.ScreenPixelsToCM(Mathf.Max(0.0001f, tempDistance));
        }

        #endregion Private Methods
    }
}
