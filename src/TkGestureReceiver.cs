/*
 * Polls the two active touches each frame and works out how much their spacing and their angle
 * changed since the previous frame. It raises OnPinch and OnTwist when those changes pass small
 * thresholds. The same values sit in static fields that every Update first resets to zero. The
 * component is created on first access to Instance and survives scene loads.
 */
using UnityEngine;

public class TkGestureReceiver : MonoBehaviour
{
    public delegate void DPInputPinchHandler(float pinchDistanceDelta);
    public event DPInputPinchHandler OnPinch;

    public delegate void DPInputTwistHandler(float turnAngleDelta);
    public event DPInputTwistHandler OnTwist;

    public static float turnAngleDelta;
    public static float turnAngle;
    public static float pinchDistanceDelta;

    const float minTurnAngle = 0.1f;
    const float pinchTurnRatio = Mathf.PI / 2;
    const float pinchRatio = 2f;
    const float minPinchDistance = 0.75f;

    #region singleton

    private static TkGestureReceiver _instance;
    private static bool initialized;

    public static TkGestureReceiver Instance
    {
        get
        {
            // initialized is never cleared, so at most one object is created here; after OnDestroy
            // clears _instance, Instance returns null.
            if (!initialized)
            {
                var go = new GameObject("TkGestureReceiver");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TkGestureReceiver>();

                initialized = true;
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    #region mono-behaviour

    private void Update()
    {
        CheckHasEventToSend();
    }

    #endregion

    public static float pinchDistance;

    private void CheckHasEventToSend()
    {
        turnAngle = turnAngleDelta = 0;
        pinchDistance = pinchDistanceDelta = 0;

        if (ZenvoRix.DPInput.TouchCount == 2)
        {
            // two fingers
            ZenvoRix.DPTouch t1 = ZenvoRix.DPInput.Touches[0];
            ZenvoRix.DPTouch t2 = ZenvoRix.DPInput.Touches[1];

            Vector2 tPos1 = t1.touchPosition - t1.deltaPosition;
            Vector2 tPos2 = t2.touchPosition - t2.deltaPosition;

            pinchDistanceDelta = (tPos1 - tPos2).magnitude;

            var currPinchDist = (t1.touchPosition - t2.touchPosition).magnitude;

            // Previous spacing minus current, so closing fingers give a positive value; e.g. 100
            // to 98 px gives 2, above 0.75, and OnPinch receives 4.
            pinchDistanceDelta -= currPinchDist;

            if (Mathf.Abs(pinchDistanceDelta) > minPinchDistance)
            {
                pinchDistanceDelta *= pinchRatio;
                if (OnPinch != null) OnPinch(pinchDistanceDelta);
            }
            else
            {
                pinchDistance = pinchDistanceDelta = 0;
            }

            turnAngle = Angle(t1.touchPosition, t2.touchPosition);

            var prevTurn = Angle(t1.touchPosition - t1.deltaPosition, t2.touchPosition - t2.deltaPosition);
            // DeltaAngle takes the shorter way round, e.g. 359 to 1 degree gives 2, not -358;
            // changes above 0.1 degrees are scaled by π/2 before OnTwist.
            turnAngleDelta = Mathf.DeltaAngle(prevTurn, turnAngle);
            if (Mathf.Abs(turnAngleDelta) > minTurnAngle)
            {
                turnAngleDelta *= pinchTurnRatio;
                if (OnTwist != null) OnTwist(turnAngleDelta);
            }
            else
            {
                turnAngle = turnAngleDelta = 0;
            }
        }
    }

    private static float Angle(Vector2 pos1, Vector2 pos2)
    {
        Vector2 from = pos2 - pos1;
        Vector2 to = new Vector2(1, 0);

        // Vector2.Angle is unsigned (0 to 180) and the cross product's z equals -from.y, so a
        // downward from maps to 360 minus the angle, e.g. (0,-1) gives 270: a counter-clockwise
        // angle from +x.
        float result = Vector2.Angle(from, to);
        Vector3 cross = Vector3.Cross(from, to);

        if (cross.z > 0)
        {
            result = 360f - result;
        }
        return result;
    }
}
