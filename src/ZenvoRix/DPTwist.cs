/*
 * Recognizes a two-finger twist. The first two touches pressed while idle are tracked, and the
 * angle of the line between them, measured against up around the back axis, drives the start,
 * per-move and end events. With a zero threshold the gesture begins as soon as the second finger
 * lands. Otherwise the angle at that moment is saved, and the gesture begins only once the fingers
 * have turned more than minRotation from it. Touching stores each move's delta and sets
 * RecognizedAndStillRecognizing, and TriggerEvent reports that delta and the total turn since the
 * start.
 */
using UnityEngine;
using System;

namespace ZenvoRix {
	
	public class DPTwist : DPGesture{
		public event Action<DPTwistResult> OnTwistStart = delegate{};
		//Triggered when at least two fingers are pressed, and some deltaAngle is calculated. This delta of angle represents the twist since the last Twist event for a given fingerIndex
		public event Action<DPTwistResult> OnTwist = delegate{};
		public event Action<DPTwistResult> OnTwistEnd = delegate{};
		
		//private fields
		private readonly float minRotation;
		private float deltaRotation;
		private float previousRotation;
		private float firstRotation;
		private float initialRotation;
		private DPTwistResult twistResult = new DPTwistResult();

		public DPTwist (float minRotationToStart = 0) {
			minRotation = minRotationToStart;
		}

		// return a angle in degree (-180, 180) between two trackered touch
		float AngleBetweenFingers(){
			return Vector3Helper.GetAngleInPlane(
				trackedTouches[1].touchPosition - trackedTouches[0].touchPosition,
				Vector3.up,
				Vector3.back);
		}
		protected internal override void TouchDown (DPTouch touch) {
			if (state != DPGestureState.Idle || trackedTouches.Count >= 2)
				return;
			trackedTouches.Add (touch);
			if (trackedTouches.Count != 2)
				return;
			if (minRotation == 0) {
				deltaRotation = 0;
				initialRotation = AngleBetweenFingers ();
				previousRotation = initialRotation;
				SetState (DPGestureState.Began);
				twistResult.deltaAngle = 0;
				twistResult.accumulatedAngle = 0;
				OnTwistStart(twistResult);
			} else {
				firstRotation = AngleBetweenFingers ();
			}
		}

		protected internal override void Touching (DPTouch touch) {
			if (trackedTouches.Contains (touch)) {
				if (state == DPGestureState.Idle && trackedTouches.Count == 2) {
					float currentRotation = AngleBetweenFingers ();
					// Mathf.DeltaAngle takes the shortest signed turn, so angles of 170 and -170
					// differ by 20 degrees rather than 340. With minRotation 15, that difference
					// starts the gesture.
					float diffRotation = Mathf.Abs (Mathf.DeltaAngle (currentRotation, firstRotation));
					if (diffRotation > minRotation) {
						initialRotation = currentRotation;
						deltaRotation = 0;
						previousRotation = initialRotation;
						SetState (DPGestureState.Began);
						twistResult.deltaAngle = deltaRotation;
						twistResult.accumulatedAngle = 0;
						OnTwistStart(twistResult);
					}
				}

				if (state == DPGestureState.RecognizedAndStillRecognizing || state == DPGestureState.Began) {
					float currentRotation = AngleBetweenFingers ();
					deltaRotation = Mathf.DeltaAngle (currentRotation, previousRotation);
					previousRotation = currentRotation;
					SetState (DPGestureState.RecognizedAndStillRecognizing);
				}
			}
		}

		protected internal override void TouchUp (DPTouch touch) {
			if (trackedTouches.Contains (touch)) {
				trackedTouches.Remove (touch);
				if (state == DPGestureState.RecognizedAndStillRecognizing) {
					OnTwistEnd (twistResult);
				}
				// Lifting one of two fingers returns to Idle, so a new second finger can start the
				// twist again. Lifting the last finger marks the gesture as ended.
				if (trackedTouches.Count == 1) {
					SetState(DPGestureState.Idle);
				} else {
					SetState (DPGestureState.FailedOrEnded);
				}
			}
		}

		protected override void TriggerEvent () {
			twistResult.deltaAngle = deltaRotation;
			twistResult.accumulatedAngle = Mathf.DeltaAngle (AngleBetweenFingers (), initialRotation);
			OnTwist (twistResult);
		}

		protected override void Reset () {
			base.Reset ();
			trackedTouches.Clear ();
			deltaRotation = 0;
			previousRotation = 0;
			firstRotation = 0;
			initialRotation = 0;
		}
	}
}
