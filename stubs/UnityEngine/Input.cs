// Stand-in for the Unity engine: UnityEngine.Input, Touch, TouchPhase and KeyCode. No device is here:
// StandInInput (the stand-in's own) feeds touches and keys between frames, and each frame sees them with
// Unity's phases. The first touch also drives mouse button 0, as Unity simulates the mouse with touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// One finger on the screen in this frame.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107,
        L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118,
        W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    /// <summary>
    /// The frame's touches, keys and mouse.
    /// </summary>
    public static class Input
    {
        internal static readonly List<Touch> frameTouches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static Vector3 pointerPosition;

        public static int touchCount
        {
            get { return frameTouches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        public static Touch[] touches
        {
            get { return frameTouches.ToArray(); }
        }

        public static Vector3 mousePosition
        {
            get { return pointerPosition; }
        }

        public static bool GetKey(KeyCode key)
        {
            // Only keys fed through StandInInput count here, so KeyCode.Mouse0 to Mouse2 read
            // false unless fed as keys. Unity's GetKey also reports the mouse buttons under those
            // codes.
            return keysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can read as pressed here, and only from the first entry of
            // frameTouches. In Unity, a real mouse also drives buttons 0 to 2.
            return button == 0 && frameTouches.Count > 0 && frameTouches[0].phase != TouchPhase.Ended && frameTouches[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && frameTouches.Count > 0 && frameTouches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && frameTouches.Count > 0 && (frameTouches[0].phase == TouchPhase.Ended || frameTouches[0].phase == TouchPhase.Canceled);
        }
    }

    /// <summary>
    /// The stand-in's own input feed (not Unity's): what a finger or a key does between frames. The next
    /// frame shows it: a new touch as Began, a moved one as Moved, one left alone as Stationary, a lifted
    /// one as Ended for one frame; a key as down in its first frame, held until released, up once.
    /// </summary>
    public static class StandInInput
    {
        private sealed class Finger
        {
            internal int id;
            internal Vector2 position;
            internal Vector2 lastPosition;
            internal bool begun;
            internal bool lifted;
        }

        private static readonly List<Finger> fingers = new List<Finger>();
        private static readonly List<KeyCode> pressed = new List<KeyCode>();
        private static readonly List<KeyCode> released = new List<KeyCode>();

        public static void TouchDown(int fingerId, Vector2 position)
        {
            fingers.RemoveAll(finger => finger.id == fingerId);
            fingers.Add(new Finger { id = fingerId, position = position, lastPosition = position });
        }

        public static void TouchMove(int fingerId, Vector2 position)
        {
            Finger finger = fingers.Find(f => f.id == fingerId);
            if (finger != null)
            {
                finger.position = position;
            }
        }

        public static void TouchUp(int fingerId)
        {
            Finger finger = fingers.Find(f => f.id == fingerId);
            if (finger != null)
            {
                finger.lifted = true;
            }
        }

        public static void KeyDown(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void KeyUp(KeyCode key)
        {
            released.Add(key);
        }

        /// <summary>
        /// Builds the frame's input from what was fed since the last frame.
        /// </summary>
        internal static void BeginFrame()
        {
            Input.frameTouches.Clear();
            foreach (Finger finger in fingers)
            {
                TouchPhase phase;
                if (!finger.begun)
                {
                    phase = TouchPhase.Began;
                    finger.begun = true;
                }
                else if (finger.lifted)
                {
                    phase = TouchPhase.Ended;
                }
                else
                {
                    phase = finger.position != finger.lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
                }
                // tapCount is always 1 in this stub, while Unity counts quick repeated taps at the
                // same spot.
                Input.frameTouches.Add(new Touch
                {
                    fingerId = finger.id,
                    position = finger.position,
                    deltaPosition = phase == TouchPhase.Began ? Vector2.zero : finger.position - finger.lastPosition,
                    deltaTime = Time.deltaTime,
                    tapCount = 1,
                    phase = phase
                });
                finger.lastPosition = finger.position;
            }
            fingers.RemoveAll(finger => finger.lifted && finger.begun && Input.frameTouches.Exists(t => t.fingerId == finger.id && t.phase == TouchPhase.Ended));
            if (Input.frameTouches.Count > 0)
            {
                Input.pointerPosition = Input.frameTouches[0].position;
            }
            foreach (KeyCode key in pressed)
            {
                Input.keysDown.Add(key);
                Input.keysHeld.Add(key);
            }
            foreach (KeyCode key in released)
            {
                if (Input.keysHeld.Remove(key) || pressed.Contains(key))
                {
                    Input.keysUp.Add(key);
                }
            }
            pressed.Clear();
            released.Clear();
        }

        internal static void EndFrame()
        {
            Input.keysDown.Clear();
            Input.keysUp.Clear();
        }

        internal static void Reset()
        {
            fingers.Clear();
            pressed.Clear();
            released.Clear();
            Input.frameTouches.Clear();
            Input.keysHeld.Clear();
            Input.keysDown.Clear();
            Input.keysUp.Clear();
        }
    }

    public static partial class StandInPlayer
    {
        static partial void InputFrameBegin()
        {
            StandInInput.BeginFrame();
        }

        static partial void InputFrameEnd()
        {
            StandInInput.EndFrame();
        }
    }
}
