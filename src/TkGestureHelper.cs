/*
 * Turns per-finger touch down, move and up callbacks into two-finger gestures and raises them as
 * OnXRotate, OnYRotate and OnZoom events. OnTouchDown takes the first finger and accepts a second
 * only if it lands before a short countdown runs out. OnTouching buffers one new position per
 * finger; once both are in, it compares them with the stored positions, raises events and stores
 * the new positions. OnTouchUp frees either slot. All three share the finger records, pairing
 * flags and countdown, so every touch of both fingers must reach this one instance. With
 * checkRotate false only zoom is raised.
 */
using UnityEngine;
using System;

using ZenvoRix;

public class TkGestureHelper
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

    /// <summary>
    /// First and second tracked fingers, null when their slot is free; the second slot is only
    /// filled while the first is set.
    /// </summary>
    private GestureFingerInstance rotateFirstFinger;
    private GestureFingerInstance rotateSecondFinger;
    /// <summary>
    /// Spacing at the last zoom step; ProcessZoom skips and never updates it while it is exactly 0,
    /// e.g. when the second finger lands on the first's spot.
    /// </summary>
    private float originalFingerDistance;
    private bool checkRotate;

    public delegate void GestureYRotate(float deltaYawRotation, Vector2 otherFingerPositionScreenSpace);
    public event GestureYRotate OnYRotate;

    public delegate void GestureXRotate(float deltaXRotation);
    public event GestureXRotate OnXRotate;

    public delegate void GestureZoom(float deltaFingerDistanceScreenSpace);
    public event GestureZoom OnZoom;

    private bool[] twoFingerTouching = new bool[2];
    private Vector2[] tempFingerPosition = new Vector2[] { Vector2.zero, Vector2.zero };
    /// <summary>
    /// Seconds left for a second finger to join; only the first finger's OnTouching calls count it
    /// down, and lifting the first finger sets it to -1.
    /// </summary>
    private float checkTwoFingerCoundown;

	public TkGestureHelper(bool checkRotate)
	{
        this.checkRotate = checkRotate;
    }

    public void OnTouchDown(DPTouch touch)
    {
        if (rotateFirstFinger == null)
        {
            rotateFirstFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            // At 60 fps this is about six of the first finger's move events.
            checkTwoFingerCoundown = 0.1f;
        }
        else if (checkTwoFingerCoundown > 0 && rotateFirstFinger.FingerID != touch.fingerId && rotateSecondFinger == null)
        {
            rotateSecondFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            originalFingerDistance = FingerDistance();
            twoFingerTouching[0] = false;
            twoFingerTouching[1] = false;
        }
    }

	public void OnTouchUp(DPTouch touch)
	{
		if (rotateFirstFinger != null && touch.fingerId == rotateFirstFinger.FingerID)
		{
            rotateFirstFinger = null;
            twoFingerTouching[0] = false;
            checkTwoFingerCoundown = -1;
        }
		if (rotateSecondFinger != null && touch.fingerId == rotateSecondFinger.FingerID)
		{
            rotateSecondFinger = null;
            twoFingerTouching[1] = false;
        }
	}

	public void OnTouching(DPTouch touch)
	{
        if (rotateFirstFinger != null)
        {
            if (rotateFirstFinger.FingerID == touch.fingerId && checkTwoFingerCoundown > 0)
            {
                checkTwoFingerCoundown -= Time.deltaTime;
            }
            if (rotateSecondFinger != null)
            {
                // Only the first position per finger per round is kept; later events of the same
                // finger before the other one reports are dropped.
                if (!twoFingerTouching[0] && touch.fingerId == rotateFirstFinger.FingerID)
                {
                    twoFingerTouching[0] = true;
                    tempFingerPosition[0] = touch.touchPosition;
                }
                if (!twoFingerTouching[1] && touch.fingerId == rotateSecondFinger.FingerID)
                {
                    twoFingerTouching[1] = true;
                    tempFingerPosition[1] = touch.touchPosition;
                }

                if (twoFingerTouching[0] && twoFingerTouching[1])
                {
                    twoFingerTouching[0] = false;
                    twoFingerTouching[1] = false;
                    float deltaYFirstFinger = tempFingerPosition[0].y - rotateFirstFinger.FingerPositionScreenSpace.y;
                    float deltaYSecondFinger = tempFingerPosition[1].y - rotateSecondFinger.FingerPositionScreenSpace.y;
                    float deltaXFistFinger = tempFingerPosition[0].x - rotateFirstFinger.FingerPositionScreenSpace.x;
                    float deltaXSecondFinger = tempFingerPosition[1].x - rotateSecondFinger.FingerPositionScreenSpace.x;
                    if (checkRotate)
                    {
                        bool checkMitRotateY = true;
                        // A positive product means both fingers moved up or both moved down, and
                        // the smaller delta is sent, e.g. 4 and 9 give 4, -3 and -8 give -8; a
                        // zero delta on either finger fails the test.
                        if (deltaYFirstFinger * deltaYSecondFinger > 0)
                        {
                            if (OnXRotate != null)
                                OnXRotate((deltaYSecondFinger > deltaYFirstFinger ? deltaYFirstFinger : deltaYSecondFinger));
                            checkMitRotateY = false;
                        }
                        // A shared horizontal move also turns yaw and can fire in the same round
                        // as OnXRotate; only when neither axis matches is the pair handled as a
                        // twist.
                        if (deltaXFistFinger * deltaXSecondFinger > 0)
                        {
                            MoveTwoFingersToRotate(deltaXFistFinger, deltaXSecondFinger);
                            checkMitRotateY = false;
                        }
                        if (checkMitRotateY)
                        {
                            ProcessRotateTwoFingers();
                        }
                    }
                    rotateFirstFinger.FingerPositionScreenSpace = tempFingerPosition[0];
                    rotateSecondFinger.FingerPositionScreenSpace = tempFingerPosition[1];

                    ProcessZoom();
                }
            }
        }
	}

    private void ProcessRotateTwoFingers()
	{
        if (OnYRotate != null)
        {
            Vector2 deltaPosition = rotateSecondFinger.FingerPositionScreenSpace - rotateFirstFinger.FingerPositionScreenSpace;
            deltaPosition = deltaPosition.normalized;
            Vector2 tempDeltaPosition = tempFingerPosition[1] - tempFingerPosition[0];
            tempDeltaPosition = tempDeltaPosition.normalized;
            // Adding the unit x vector and normalising gives the bisector of the direction and +x,
            // at half its angle, so the difference is doubled below. E.g. old (1,0) gives 0 and
            // new (0,1) gives (1,1) at π/4, so deltaAngle = (0 - π/4) * 2 = -π/2 and RotateY sends
            // -18.
            deltaPosition = deltaPosition + Vector2.right;
            deltaPosition = deltaPosition.normalized;
            tempDeltaPosition = tempDeltaPosition + Vector2.right;
            tempDeltaPosition = tempDeltaPosition.normalized;
            float angle1 = ClampAtan2(deltaPosition);
            float angle2 = ClampAtan2(tempDeltaPosition);
            var deltaAngle = (angle1 - angle2) * 2;
            if (deltaAngle > (float)(Math.PI))
                deltaAngle -= (float)(Math.PI * 2);
            else if (deltaAngle < -(float)(Math.PI))
                deltaAngle += (float)(Math.PI * 2);
            RotateY(deltaAngle);
        }
    }

    private void MoveTwoFingersToRotate(float firstX, float secondX)
    {
        // Uses the smaller x delta as a fraction of screen width, doubled and negated; e.g. deltas
        // 10 and 20 on a 1000 px screen give -0.02, which RotateY turns into about -0.229.
        RotateY(-(firstX > secondX ? secondX : firstX) / Screen.width * 2);
    }

    private void RotateY(float deltaMove)
    {
        // Multiplies by 57.29578, the radians-to-degrees factor, then divides by 5; the position
        // argument is Vector2.zero.
        if (OnYRotate != null)
            OnYRotate(deltaMove * 57.29578f / 5, Vector2.zero);
    }

    private void ProcessZoom()
	{
		// Sends old spacing minus new, so fingers closing from 200 to 150 px send +50 and
		// spreading sends a negative value.
		if (OnZoom != null && originalFingerDistance != 0)
		{
			float nowFingerDistance = FingerDistance();
			OnZoom(originalFingerDistance - nowFingerDistance);
			originalFingerDistance = nowFingerDistance;
		}
	}

    private float ClampAtan2(float x, float y)
    {
        var angle = 0.0f;
        if (x == 0.0f)
        {
            angle = 0.0f;
        }
        else
        {
            angle = Mathf.Atan2(y, x);
        }
        return angle;
    }

    private float ClampAtan2(Vector2 position)
    {
        return ClampAtan2(position.x, position.y);
    }


    private Vector2 NormalizeVector2(Vector2 vector2)
    {
        Vector2 temp;
        temp = new Vector2();
        float dis = Mathf.Abs(vector2.x) + Mathf.Abs(vector2.y);
        temp.x = vector2.x / dis;
        temp.y = vector2.y = vector2.y / dis;
        return temp;
    }

    private float FingerDistance()
    {
        return Mathf.Abs(Vector2.Distance(rotateSecondFinger.FingerPositionScreenSpace,
            rotateFirstFinger.FingerPositionScreenSpace));
    }

}
