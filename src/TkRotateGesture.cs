/*
 * Tracks up to two fingers from DPInput touch events, once Init subscribes to them, and turns
 * their joint movement into OnXRotate, OnYRotate and OnZoom events. OnTouchDown fills the first
 * and then the second slot, and OnTouchUp frees a slot. OnTouching buffers one new position per
 * finger and evaluates each completed pair against the stored positions. The static isTwoFinger
 * flag is shared by every instance and is set while both slots are filled.
 */
using UnityEngine;
using System;

using ZenvoRix;

public class TkRotateGesture 
{
	private class GestureFingerInstance
	{
		public float FingerID;
		public Vector2 FingerPositionScreenSpace;
		
		public GestureFingerInstance(float fingerID, Vector2 fingerPositionScreenSpace)
		{
			FingerID = fingerID;
			FingerPositionScreenSpace = fingerPositionScreenSpace;
		}
	}

    public delegate void GestureDrag(Vector2 deltaDragScreenSpace, Vector2 previousFingerPositionScreenSpace, Vector2 newFingerPositionScreenSpace);
    public event GestureDrag OnDrag;

    public delegate void GestureYRotate(float deltaYawRotation, Vector2 otherFingerPositionScreenSpace);
    public event GestureYRotate OnYRotate;

    public delegate void GestureXRotate(float deltaXRotation);
    public event GestureXRotate OnXRotate;

    public delegate void GestureZoom(float deltaFingerDistanceScreenSpace);
    public event GestureZoom OnZoom;

    private GestureFingerInstance firstFinger;
    private GestureFingerInstance secondFinger;
    private float originalFingerDistance;

    private bool[] twoFingerTouching = new bool[2];
    private Vector2[] tempFingerPosition = new Vector2[] { Vector2.zero, Vector2.zero };
    public static bool isTwoFinger;
    public static System.Action<bool> IsTwoFingerChange;

    /// <summary>
    /// Each call adds another set of subscriptions to the DPInput singleton.
    /// </summary>
    public void Init()
	{
		DPInput.Instance.OnTouchUp += OnTouchUp;
		DPInput.Instance.OnTouching += OnTouching;
		DPInput.Instance.OnTouchDown += OnTouchDown;		
	}
	
	public void OnTouchDown(DPTouch touch)
	{
		// A new first finger clears isTwoFinger; afterwards any different finger that lands while
		// the second slot is free becomes the second, with no time limit.
		if (firstFinger == null)
		{
            SetTwoFinger(false);
			firstFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
        }
		else if (firstFinger.FingerID != touch.fingerId && secondFinger == null)
		{
            secondFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            // Baseline spacing for ProcessZoom; both flags are cleared so the first pair comes
            // from later move events.
            originalFingerDistance = FingerDistance();
            twoFingerTouching[0] = false;
            twoFingerTouching[1] = false;
            SetTwoFinger(true);
        }
    }

    private void SetTwoFinger(bool isTwo)
    {
        if (isTwo != isTwoFinger)
        {
            isTwoFinger = isTwo;
        }
    }

    public void OnTouchUp(DPTouch touch)
	{
		// Lifting either finger clears isTwoFinger; if the first lifts while the second stays,
		// OnTouching does nothing until a new first finger lands and pairs with the old second.
		if (secondFinger != null && touch.fingerId == secondFinger.FingerID )
		{
            secondFinger = null;
            SetTwoFinger(false);
            twoFingerTouching[1] = false;

        }
        if (firstFinger != null && touch.fingerId == firstFinger.FingerID)
		{
			firstFinger = null;
            SetTwoFinger(false);
            twoFingerTouching[0] = false;
        }
	}

	public void OnTouching(DPTouch touch)
	{
        if (firstFinger != null)
        {
            if (secondFinger != null)
            {

                // With no zoom or rotate handler subscribed, nothing is buffered and the stored
                // positions keep their last values.
                if (OnZoom != null || OnYRotate != null || OnXRotate != null )
                {
                    SetTwoFinger(true);
                    if (!twoFingerTouching[0] && touch.fingerId == firstFinger.FingerID)
                    {
                        twoFingerTouching[0] = true;
                        tempFingerPosition[0] = touch.touchPosition;
                    }
                    if (!twoFingerTouching[1] && touch.fingerId == secondFinger.FingerID)
                    {
                        twoFingerTouching[1] = true;
                        tempFingerPosition[1] = touch.touchPosition;
                    }

                    if (twoFingerTouching[0] && twoFingerTouching[1])
                    {
                        twoFingerTouching[0] = false;
                        twoFingerTouching[1] = false;
                        float deltaYFirstFinger = tempFingerPosition[0].y - firstFinger.FingerPositionScreenSpace.y;
                        float deltaYSecondFinger = tempFingerPosition[1].y - secondFinger.FingerPositionScreenSpace.y;
                        float deltaXFistFinger = tempFingerPosition[0].x - firstFinger.FingerPositionScreenSpace.x;
                        float deltaXSecondFinger = tempFingerPosition[1].x - secondFinger.FingerPositionScreenSpace.x;

                        // Both axes moving the same way, or one finger not moving on an axis,
                        // counts as a shared drag; any opposed axis is handled as a twist.
                        if (deltaXFistFinger * deltaXSecondFinger >= 0 && deltaYFirstFinger * deltaYSecondFinger >= 0)
                        {
                            // X rotation needs both vertical deltas above 10 px and sends the
                            // smaller one over 5, e.g. 12 and 15 give 2.4, -12 and -15 give -3.
                            if (OnXRotate != null && deltaYFirstFinger * deltaYSecondFinger >= 0 && Math.Abs(deltaYFirstFinger) > 10 && Math.Abs(deltaYSecondFinger) > 10)
                            {
                                OnXRotate((deltaYSecondFinger > deltaYFirstFinger ? deltaYFirstFinger : deltaYSecondFinger) / 5);
                            }
                            // Yaw direction flips to -1 when both stored fingers are below half
                            // the screen height.
                            int directY = ((secondFinger.FingerPositionScreenSpace.y < Screen.height/2
                                           && firstFinger.FingerPositionScreenSpace.y < Screen.height / 2)
                                          ? -1
                                          : 1);
                            // Sends the smaller horizontal delta times directY over 10, e.g. 20
                            // and 30 in the lower half give -2; a purely vertical move still
                            // fires, with 0.
                            if (OnYRotate != null)
                                OnYRotate((deltaXSecondFinger > deltaXFistFinger ? deltaXFistFinger : deltaXSecondFinger)*directY / 10, Vector2.zero);
                        }
                        else
                        {
                            ProcessRotateTwoFingers();
                        }
                        // Stored positions are updated after rotation, which needs the old ones,
                        // and before zoom, which needs the new spacing.
                        firstFinger.FingerPositionScreenSpace = tempFingerPosition[0];
                        secondFinger.FingerPositionScreenSpace = tempFingerPosition[1];

                        ProcessZoom();
                    }
                }
            }
            else
            {
                SetTwoFinger(false);
            }
        }
        else
        {
            SetTwoFinger(false);
        }
	}

    private void ProcessDrag(DPTouch touch)
	{
		if (OnDrag != null)
		{
			OnDrag(touch.deltaPosition, firstFinger.FingerPositionScreenSpace, touch.touchPosition);
			firstFinger.FingerPositionScreenSpace = touch.touchPosition;
		}
	}

	private void ProcessRotateTwoFingers()
	{
        if (OnYRotate != null)
        {
            var tempPosition = secondFinger.FingerPositionScreenSpace - firstFinger.FingerPositionScreenSpace;
            var nowDeltaPosition = tempPosition.normalized;
            var deltaRotationFingerPosition = tempFingerPosition[1] - tempFingerPosition[0];
            var tempDeltaPosition = deltaRotationFingerPosition.normalized;
            // Full angles are compared, old minus new; e.g. old direction (1,0) at 0 and new
            // (0.707,0.707) at π/4 give -π/4, sent as -45 degrees.
            var angle1 = ClampAtan2(nowDeltaPosition.y, nowDeltaPosition.x);
            var angle2 = ClampAtan2(tempDeltaPosition.y, tempDeltaPosition.x);
            var deltaAngle = angle1 - angle2;
            // A difference outside [-π, π] is wrapped by one full turn so the shorter rotation is
            // reported.
            if (deltaAngle > 0 && deltaAngle > (float)Math.PI)
            {
                deltaAngle -= (float)(Math.PI * 2);
            }
            if (deltaAngle < 0 && deltaAngle < -(float)Math.PI)
            {
                deltaAngle += (float)(Math.PI * 2);
            }
            // 57.29578 converts radians to degrees; no further scaling is applied.
            float moveAngle = 57.29578f * deltaAngle;
            OnYRotate(moveAngle, Vector2.zero);
        }
    }

    private void MoveFingerToRotate()
    {
    }

    private void ProcessZoom()
	{
		// Old spacing minus new, so closing fingers give a positive value; a baseline of exactly 0
		// keeps zoom off until the second finger lands again.
		if (OnZoom != null && originalFingerDistance != 0)
		{
			float nowFingerDistance = FingerDistance();
			OnZoom(originalFingerDistance - nowFingerDistance);
			originalFingerDistance = nowFingerDistance;
		}
	}

    private float ClampAtan2(float y, float x)
    {
        // With x exactly 0 the result is the sign of y (1, -1 or 0) rather than an angle, so a
        // vertical direction such as (0,1) yields 1.
        if (x == 0)
        {
            if (y > 0)
            {
                return 1.0f;
            }
            else if (y < 0)
            {
                return -1.0f;
            } 
            else
            {
                return 0;
            }
        }
        return Mathf.Atan2(y, x);
    }

    private Vector2 NormalizeVector2(Vector2 vector2)
    {
        Vector2 temp;
        temp = new Vector2();
        float dis = Mathf.Abs(vector2.x) + Mathf.Abs(vector2.y);
        temp.x = vector2.x/dis;
        temp.y = vector2.y = vector2.y/dis;
        return temp;
    }

    private float FingerDistance()
	{
		return Mathf.Abs(Vector2.Distance(secondFinger.FingerPositionScreenSpace, 
			firstFinger.FingerPositionScreenSpace));
	}
}
