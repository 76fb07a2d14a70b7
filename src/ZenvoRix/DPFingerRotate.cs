using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Gesture which recognizes finger rotation.
    /// </summary>
    public class DPFingerRotate : DPGesture
    {
        /// <summary>
        /// Called when a rotation begins
        /// </summary>
        public event Action<DPFingerRotateResult> OnRotateStart;

        /// <summary>
        /// Called when the rotation occurs
        /// </summary>
        public event Action<DPFingerRotateResult> OnRotate;

        /// <summary>
        /// Called when the rotation ends
        /// </summary>
        public event Action<DPFingerRotateResult> OnRotateEnd;

        private readonly float minDistance;
        private readonly float minAngle;
        private readonly float minVelocity;
        private readonly RotateDirection? allowedDirection;

        private Vector2 lastPosition;
        private Vector2 currentPosition;
        private float startTime;
        private float accumulatedAngle;
        private float deltaAngle;
        private DPFingerRotateResult fingerRotateResult = new DPFingerRotateResult();

        /// <summary>
        /// Creates a finger rotation gesture
        /// </summary>
        /// <param name="minimumFingerDistance">The minimum distance in centimeters to recognize the gesture</param>
        /// <param name="minAngleToStart">The minimum angle to start rotating if the gesture has not been recognized yet</param>
        /// <param name="minVelocityToStart">The velocity to start rotating if the gesture has not been recognized yet------ in angle per second</param>
        /// <param name="allowedRotateDirection">The allowed rotate direction</param>
        public DPFingerRotate(float minimumFingerDistance = 1f, float minAngleToStart = 0f, float minVelocityToStart = 0f, RotateDirection? allowedRotateDirection = null)
        {
            minDistance = minimumFingerDistance;
            minAngle = minAngleToStart;
            minVelocity = minVelocityToStart;
            allowedDirection = allowedRotateDirection;
        }

        #region Protected and Internal Methods

        /// <summary>
        /// Only the first touch is taken while idle; later fingers are ignored until the gesture
        /// resets.
        /// </summary>
        protected internal override void TouchDown(DPTouch touch)
        {
            if (state == DPGestureState.Idle && trackedTouches.Count == 0)
            {
                trackedTouches.Add(touch);
                lastPosition = touch.touchPosition;
                currentPosition = lastPosition;
                startTime = Time.time;

                // With every threshold at zero, the gesture begins on touch down and skips the
                // checks in Touching.
                if (minDistance == 0 && minAngle == 0 && minVelocity == 0)
                {
                    SetState(DPGestureState.Began);
                }
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                // The signed angle between the previous step and this step, measured about
                // Vector3.back, so its sign follows the turn direction.
                deltaAngle = GetAngleBetweenVectors(currentPosition - lastPosition, touch.touchPosition - currentPosition);
                if (allowedDirection != null)
                {
                    if (allowedDirection == RotateDirection.Right)
                    {
                        // Clamp with max equal to the value itself: a negative delta becomes 0 and
                        // a positive one passes, so only rightward turns accumulate.
                        deltaAngle = Mathf.Clamp(deltaAngle, 0f, deltaAngle);
                    }
                    else if (allowedDirection == RotateDirection.Left)
                    {
                        // Mirror of the clamp above: positive deltas become 0, so only leftward
                        // turns accumulate.
                        deltaAngle = Mathf.Clamp(deltaAngle, deltaAngle, 0f);
                    }
                }
                // The angle accumulates even while idle, so the start checks below see the total
                // turned since touch down.
                accumulatedAngle += deltaAngle;
                // The positions advance on every move, so each delta is measured between
                // consecutive steps.
                lastPosition = currentPosition;
                currentPosition = touch.touchPosition;

                // All three thresholds must pass. The velocity check uses the magnitude of the
                // total, so turns in either direction can start the gesture.
                if (state == DPGestureState.Idle && DPGestureRecognizer.ScreenPixelsToCM(Vector2.Distance(touch.startPosition, touch.touchPosition)) > minDistance && Mathf.Abs(accumulatedAngle) > minAngle && Mathf.Abs(accumulatedAngle) / (Time.time - startTime) > minVelocity)
                {
                    // The start time is reset on recognition, so reported velocity counts only
                    // from the moment rotating begins.
                    startTime = Time.time;
                    SetState(DPGestureState.Began);
                }

                if (state == DPGestureState.Began || state == DPGestureState.RecognizedAndStillRecognizing)
                {
                    // Setting this state fires TriggerEvent (OnRotate) before the positions and
                    // result below update, so OnRotate sees the previous step's result.
                    bool justBegan = state == DPGestureState.Began;
                    SetState(DPGestureState.RecognizedAndStillRecognizing);
                    fingerRotateResult.deltaAngle = deltaAngle;
                    fingerRotateResult.accumulatedAngle = accumulatedAngle;
                    fingerRotateResult.rotateDirection = deltaAngle > 0f ? RotateDirection.Right : RotateDirection.Left;
                    fingerRotateResult.rotateValocity = Time.time > startTime ? accumulatedAngle / (Time.time - startTime) : 0f;
                    // OnRotateStart fires only on the first move after the gesture begins.
                    if (justBegan && OnRotateStart != null)
                    {
                        OnRotateStart(fingerRotateResult);
                    }
                }
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                trackedTouches.Remove(touch);
                // OnRotateEnd is raised if the rotation was recognized. FailedOrEnded resets the
                // gesture through SetState.
                if ((state == DPGestureState.Began || state == DPGestureState.RecognizedAndStillRecognizing) && OnRotateEnd != null)
                {
                    OnRotateEnd(fingerRotateResult);
                }
                SetState(DPGestureState.FailedOrEnded);
            }
        }

        #endregion Protected and Internal Methods

        #region Private Methods

        /// <summary>
        /// The sign of the result is used to pick Right (positive) or Left (negative).
        /// </summary>
        private float GetAngleBetweenVectors(Vector2 lastToCurrent, Vector2 currentToTouch)
        {
            return Vector3Helper.GetAngleInPlane(lastToCurrent, currentToTouch, Vector3.back);
        }

        #endregion Private Methods

        #region Overridden Methods

        protected override void TriggerEvent()
        {
            fingerRotateResult.deltaAngle = deltaAngle;
            fingerRotateResult.accumulatedAngle = accumulatedAngle;
            fingerRotateResult.rotateDirection = deltaAngle > 0f ? RotateDirection.Right : RotateDirection.Left;
            // If startTime equals Time.time (same frame), the velocity is reported as 0.
            float elapsed = Time.time - startTime;
            fingerRotateResult.rotateValocity = elapsed > 0f ? accumulatedAngle / elapsed : 0f;
            if (OnRotate != null)
            {
                OnRotate(fingerRotateResult);
            }
        }

        protected override void Reset()
        {
            base.Reset();
            // The accumulated angle is zeroed so the next gesture starts from 0.
            trackedTouches.Clear();
            accumulatedAngle = 0f;
            deltaAngle = 0f;
        }

        #endregion Overridden Methods
    }
}
