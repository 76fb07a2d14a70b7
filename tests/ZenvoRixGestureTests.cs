/*
 * Drives the gesture classes frame by frame: each test registers gestures or builds components,
 * feeds StandInInput touches, advances StandInPlayer and then checks the callbacks or the
 * transforms they moved. The constructor resets the world and clears two private static flags by
 * reflection, so each test starts without the objects an earlier test made. Press, Stroke, Circle
 * and Lift all finish with a step after the lift, so a gesture's end is handled before the
 * assertions run. PlaneDrag, the last type, is the draggable the drag test builds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZenvoRix;

/// <summary>
/// ZenvoRix's gestures: DPInput gathers each frame's touches, DPGestureRecognizer hands them to the
/// registered gestures (set up as DPGesturesExample does), and each reports what it recognized.
/// </summary>
public class ZenvoRixGestureTests
{
    /// <summary>
    /// Every touch in these tests is placed relative to this screen point.
    /// </summary>
    private static readonly Vector2 Centre = new Vector2(640f, 360f);

    public ZenvoRixGestureTests()
    {
        StandInPlayer.ResetWorld();
        // A new play session, as after Unity's domain reload: DPInput and the recognizer make their
        // lasting objects afresh.
        SetStatic(typeof(DPInput), "_initialized", false);
        SetStatic(typeof(DPGestureRecognizer), "initialized", false);
    }

    [Fact]
    public void TapIsAQuickTouchAndHoldALongStillOne()
    {
        List<int> taps = new List<int>();
        List<float> holds = new List<float>();
        List<float> holdEnds = new List<float>();
        DPTap tap = new DPTap();
        tap.OnTap += count => taps.Add(count);
        DPHold hold = new DPHold();
        hold.OnHold += seconds => holds.Add(seconds);
        hold.OnHoldEnd += seconds => holdEnds.Add(seconds);
        DPGestureRecognizer.AddGesture(tap);
        DPGestureRecognizer.AddGesture(hold);

        // Six still frames make one quick touch, reported as a single tap with count 1.
        Press(0, Centre, 6);
        Assert.Equal(new[] { 1 }, taps);
        Assert.Empty(holds);

        // Sixty still frames make no second tap. The hold fires once after about half a second,
        // and its end reports about one second held.
        Press(0, Centre, 60);
        Assert.Single(taps);
        Assert.Single(holds);
        Assert.InRange(holds[0], 0.5f, 0.6f);
        Assert.InRange(holdEnds[0], 0.95f, 1.05f);
    }

    [Fact]
    public void SwipeReportsItsDirection()
    {
        List<DPSwipeResult> swipes = new List<DPSwipeResult>();
        DPSwipe swipe = new DPSwipe();
        swipe.OnSwipe += result => swipes.Add(result);
        DPGestureRecognizer.AddGesture(swipe);

        Stroke(0, Centre, Centre + new Vector2(200f, 0f), 8);
        Stroke(0, Centre, Centre + new Vector2(-10f, 200f), 8);
        // At 8 frames each, these strokes should give Right, Up (y grows up the screen despite the
        // small leftward drift) and the diagonal DownRight.
        Stroke(0, Centre, Centre + new Vector2(150f, -150f), 8);
        // Too slow: three seconds for the same way.
        Stroke(0, Centre, Centre + new Vector2(200f, 0f), 180);

        // Exactly three results are expected, so the 180-frame stroke must give no swipe.
        Assert.Equal(new[] { SwipeDirection.Right, SwipeDirection.Up, SwipeDirection.DownRight }, swipes.ConvertAll(result => result.swipeDirection));
        Assert.True(swipes[0].velocity > 1f);
    }

    [Fact]
    public void FingerDrawingACircleRotatesRightClockwiseAndLeftCounterClockwise()
    {
        List<DPFingerRotateResult> turns = new List<DPFingerRotateResult>();
        DPFingerRotate rotate = new DPFingerRotate();
        // Each callback's values are copied into a new result, so the list keeps them as they were
        // at that call.
        rotate.OnRotate += result => turns.Add(new DPFingerRotateResult { deltaAngle = result.deltaAngle, accumulatedAngle = result.accumulatedAngle, rotateDirection = result.rotateDirection });
        DPGestureRecognizer.AddGesture(rotate);

        Circle(-1f);
        Assert.True(turns.Count > 10);
        Assert.Equal(RotateDirection.Right, turns[turns.Count - 1].rotateDirection);
        // Of the full 360 degrees drawn, more than 270 must have been counted by the last
        // callback.
        Assert.True(turns[turns.Count - 1].accumulatedAngle > 270f);

        // Cleared so the last entry checked below comes from the second circle.
        turns.Clear();
        Circle(1f);
        Assert.Equal(RotateDirection.Left, turns[turns.Count - 1].rotateDirection);
    }

    [Fact]
    public void TwoFingersPinchToScaleAndTwistToTurnTheExamplesTarget()
    {
        Transform target = new GameObject("Target").transform;
        GameObject exampleObject = new GameObject("Gestures");
        // The target goes into the example's private field inside Build, the way a scene fills it.
        StandInPlayer.Build(() => SetField(exampleObject.AddComponent<DPGesturesExample>(), "transformToModify", target));
        StandInPlayer.Step();

        // Spread from 200 to 400 pixels apart.
        StandInInput.TouchDown(0, Centre - new Vector2(100f, 0f));
        StandInInput.TouchDown(1, Centre + new Vector2(100f, 0f));
        StandInPlayer.Step();
        for (int i = 1; i <= 10; i++)
        {
            StandInInput.TouchMove(0, Centre - new Vector2(100f + 10f * i, 0f));
            StandInInput.TouchMove(1, Centre + new Vector2(100f + 10f * i, 0f));
            // Each frame moves each finger 10 pixels outward, so after 10 frames the fingers are
            // 400 pixels apart instead of 200, a ratio of 2. The scale is expected between 1.85
            // and 1.95.
            StandInPlayer.Step();
        }
        Lift(0, 1);
        Vector3 scale = target.localScale;
        Assert.InRange(scale.x, 1.85f, 1.95f);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, target.rotation), 0f, 0.1f);

        // A quarter turn of both fingers about their middle.
        StandInInput.TouchDown(0, Centre - new Vector2(100f, 0f));
        StandInInput.TouchDown(1, Centre + new Vector2(100f, 0f));
        StandInPlayer.Step();
        for (int i = 1; i <= 9; i++)
        {
            // At step i both fingers sit on a 100-pixel arm at i times 10 degrees, so step 9
            // reaches 90 degrees while they stay 200 pixels apart. The scale check below relies on
            // that unchanged spacing.
            Vector2 arm = 100f * new Vector2(Mathf.Cos(i * 10f * Mathf.Deg2Rad), Mathf.Sin(i * 10f * Mathf.Deg2Rad));
            StandInInput.TouchMove(0, Centre - arm);
            StandInInput.TouchMove(1, Centre + arm);
            StandInPlayer.Step();
        }
        Lift(0, 1);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, target.rotation), 89.9f, 90.1f);
        // With the rotation at 90 degrees and the target's up still world up, the turn is about
        // the vertical axis only.
        Assert.InRange(Vector3.Angle(Vector3.up, target.up), 0f, 0.1f);
        Assert.InRange(target.localScale.x, scale.x - 0.01f, scale.x + 0.01f);
    }

    [Fact]
    public void DraggedBoxFollowsTheFingerOverItsPlane()
    {
        GameObject cameraObject = new GameObject("Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 10f, 0f);
        // A camera 10 units up and pitched 90 degrees looks straight down onto the plane at the
        // box's height of 0.5.
        cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<DPRaycastCamera>();
        GameObject box = new GameObject("Box");
        box.transform.position = new Vector3(0f, 0.5f, 0f);
        box.AddComponent<BoxCollider>();
        List<string> events = new List<string>();
        StandInPlayer.Build(() =>
        {
            box.AddComponent<DPRaycastReceiver>();
            PlaneDrag drag = box.AddComponent<PlaneDrag>();
            drag.area = box.AddComponent<DPDragAreaController>();
            drag.OnDragStart += dragged => events.Add("start");
            drag.OnDragging += dragged => events.Add("drag");
            drag.OnDragEnd += dragged => events.Add("end");
        });
        StandInPlayer.Step();

        Vector3 goal = new Vector3(3f, 0.5f, 2f);
        Vector2 from = camera.WorldToScreenPoint(box.transform.position);
        StandInInput.TouchDown(0, from);
        StandInPlayer.Step();
        for (int i = 1; i <= 10; i++)
        {
            // Over 10 frames the finger goes from the box's screen point to the goal's, and the
            // goal is at the box's own height.
            StandInInput.TouchMove(0, Vector2.Lerp(from, camera.WorldToScreenPoint(goal), i / 10f));
            StandInPlayer.Step();
        }
        // The finger is held still for 60 more frames, and the final check allows the box to end
        // at most 0.01 from the goal.
        StandInPlayer.RunFrames(60);
        Lift(0);

        Assert.Equal("start", events[0]);
        Assert.Equal("end", events[events.Count - 1]);
        // More than 60 events means drags are still reported on the frames where the finger is
        // held still, not only when it moves.
        Assert.True(events.Count > 60);
        Assert.InRange(Vector3.Distance(goal, box.transform.position), 0f, 0.01f);
    }

    #region touches

    /// <summary>
    /// A finger down at a point, still for some frames, then up.
    /// </summary>
    private static void Press(int finger, Vector2 position, int frames)
    {
        StandInInput.TouchDown(finger, position);
        StandInPlayer.RunFrames(frames);
        Lift(finger);
    }

    /// <summary>
    /// A finger down, moved in even steps (one a frame) to the end, then up.
    /// </summary>
    private static void Stroke(int finger, Vector2 from, Vector2 to, int steps)
    {
        StandInInput.TouchDown(finger, from);
        // This step registers the touch at its start before any move.
        StandInPlayer.Step();
        for (int i = 1; i <= steps; i++)
        {
            // The float cast avoids integer division, which would give 0 until the last step. With
            // 8 steps, step 4 is halfway.
            StandInInput.TouchMove(finger, Vector2.Lerp(from, to, i / (float)steps));
            StandInPlayer.Step();
        }
        Lift(finger);
    }

    /// <summary>
    /// A finger drawing a circle of 150 pixels about the centre in 36 steps, from its right;
    /// turn -1 goes clockwise on the screen, 1 counter-clockwise.
    /// </summary>
    private static void Circle(float turn)
    {
        StandInInput.TouchDown(0, Centre + new Vector2(150f, 0f));
        StandInPlayer.Step();
        for (int i = 1; i <= 36; i++)
        {
            // Step 36 reaches 360 degrees and ends back at the start. Screen y grows upward, so
            // turn -1 runs clockwise.
            float angle = turn * i * 10f * Mathf.Deg2Rad;
            StandInInput.TouchMove(0, Centre + 150f * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            StandInPlayer.Step();
        }
        Lift(0);
    }

    /// <summary>
    /// All the given fingers lift in the same frame, so a two-finger gesture ends at once and is
    /// followed by one step.
    /// </summary>
    private static void Lift(params int[] fingers)
    {
        foreach (int finger in fingers)
        {
            StandInInput.TouchUp(finger);
        }
        StandInPlayer.Step();
    }

    #endregion touches

    private static void SetStatic(Type type, string name, object value)
    {
        // GetField returns null when no private static field has this name, so SetValue then
        // throws and the test fails.
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>
    /// Sets a private serialized field, as a scene does.
    /// </summary>
    private static void SetField(object target, string name, object value)
    {
        // Only fields the type itself declares are found, because a base class's private fields
        // are not returned for the derived type.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>
/// A draggable as a game makes one: moved by its transform over a plane at its own height.
/// </summary>
public class PlaneDrag : DPDrag
{
    /// <summary>
    /// Public so the drag test can assign the area controller it adds to the same object.
    /// </summary>
    public DPDragAreaController area;

    public override DPDragAreaController DragAreaController
    {
        get { return this.area; }
    }

    public override void SetMode(DPDragModeType newDragModeType)
    {
        // The requested mode is ignored: the drag always moves the transform.
        this.dragMode = new DPDragModeMoveTransform(this);
    }

    /// <summary>
    /// Reporting no rigidbody makes the drag move the object by its transform.
    /// </summary>
    protected override bool HasRigidbody()
    {
        return false;
    }

    private void Start()
    {
        // Unity calls Start once, and the drag plane is made then only if the object doesn't have
        // one yet.
        if (!this.HasPlane())
        {
            this.InstantiateDragPlane();
        }
    }
}
