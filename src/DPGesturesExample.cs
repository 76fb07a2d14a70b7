/*
 * Example component that creates twist, pinch, finger-rotate, swipe and hold gestures, subscribes
 * to each one's event, and registers them with DPGestureRecognizer in Start. It removes the same
 * instances in OnDestroy. Twist results rotate the assigned transform and pinch results scale it.
 * The rotate, swipe and hold results are only logged.
 */
using UnityEngine;
using ZenvoRix;

public class DPGesturesExample : MonoBehaviour 
{
	[SerializeField]
	private Transform transformToModify;
	
	private DPTwist twist;
	private DPPinch pinch;

	private DPFingerRotate rotate;
	private DPSwipe swipe;
	private DPHold hold;

	void Start() 
	{
		twist = new DPTwist();
		twist.OnTwist += OnTwist;

		pinch = new DPPinch();
		pinch.OnPinch += OnPinch;

		rotate = new DPFingerRotate();
		rotate.OnRotate += OnRotate;

		swipe = new DPSwipe();
		swipe.OnSwipe += OnSwipe;

		hold = new DPHold ();
		hold.OnHold += (float t) =>
		{
			Debug.Log(t);
		};

		DPGestureRecognizer.AddGesture(twist);
		DPGestureRecognizer.AddGesture(pinch);
		DPGestureRecognizer.AddGesture(rotate);
		DPGestureRecognizer.AddGesture(swipe);
		DPGestureRecognizer.AddGesture(hold);
	}

	void OnDestroy()
	{
		DPGestureRecognizer.RemoveGesture(twist);
		DPGestureRecognizer.RemoveGesture(pinch);
		DPGestureRecognizer.RemoveGesture(rotate);
		DPGestureRecognizer.RemoveGesture(swipe);
		DPGestureRecognizer.RemoveGesture(hold);
	}

	private void OnTwist(DPTwistResult dpTwist) 
	{
		// Multiplying on the right applies the twist about the object's own up axis, and
		// Quaternion.Euler reads deltaAngle as degrees.
		transformToModify.rotation *= Quaternion.Euler(Vector3.up * dpTwist.deltaAngle);
	}

	private void OnPinch(DPPinchResult dpPinch) 
	{
		// Adds the same amount to all three axes, so a deltaScale of 0.1 turns (1,1,1) into
		// (1.1,1.1,1.1).
		transformToModify.localScale += Vector3.one * dpPinch.deltaScale;
	}

	private void OnRotate(DPFingerRotateResult dpRotate) 
	{
		Debug.Log(dpRotate.rotateDirection);
	}

	private void OnSwipe(DPSwipeResult swipe)
	{
		Debug.Log(swipe.swipeDirection);
	}
}
