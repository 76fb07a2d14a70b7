/*
 * Keeps one static list of gestures and forwards every touch event from DPInput to each of them,
 * in the order they were added. It also converts screen pixel distances to centimetres for the
 * gestures' thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Recognizes gestures from touches
    /// </summary>
    public static class DPGestureRecognizer
    {
        /// <summary>
        /// Every public method goes through this property, so the first add, remove or clear
        /// creates the list and subscribes to DPInput.
        /// </summary>
        private static List<DPGesture> Gestures
        {
            get 
            {
                if (!initialized)
                    Initialize();

                return gestures;
            }
        }

        private static bool initialized;
        private static List<DPGesture> gestures;
        private const float inchesToCentimeters = 2.54f;

        /// <summary>
        /// Adds a gesture
        /// </summary>
        /// <param name="gestureToAdd">A DPGesture instance</param>
        public static void AddGesture(DPGesture gestureToAdd)
        {
            Gestures.Add(gestureToAdd);
        }

        /// <summary>
        /// Removes a gesture
        /// </summary>
        /// <param name="gestureToRemove">A DPGesture to remove</param>
        public static void RemoveGesture(DPGesture gestureToRemove)
        {
            Gestures.Remove(gestureToRemove);
        }

        /// <summary>
        /// Removes all the gestures
        /// </summary>
        public static void RemoveAllGestures()
        {
            Gestures.Clear();
        }

        private static void Initialize()
        {
            gestures = new List<DPGesture>();

            // The handlers read the gestures field directly; they are only subscribed here, after
            // the list exists, so it is never null when they run.
            DPInput.Instance.OnTouchDown += OnTouchDown;
            DPInput.Instance.OnTouching += OnTouching;
            DPInput.Instance.OnTouchUp += OnTouchUp;

            initialized = true;
        }

        private static void OnTouchDown(DPTouch touch)
        {
            for (int i = 0; i < gestures.Count; i++)
            {
                gestures[i].TouchDown(touch);
            }
        }

        private static void OnTouching(DPTouch touch)
        {
            for (int i = 0; i < gestures.Count; i++)
            {
                gestures[i].Touching(touch);
            }
        }

        private static void OnTouchUp(DPTouch touch)
        {
            for (int i = 0; i < gestures.Count; i++)
            {
                gestures[i].TouchUp(touch);
            }
        }

        /// <summary>
        /// Returns pixels per centimeter of the device
        /// </summary>
        private static float ScreenPixelsPerCm
        {
            get 
            {
                float defaultDPI = 160;

                // Screen.dpi is 0 when the device does not report it, so 160 is used instead; that
                // gives about 63 pixels per centimetre, while 254 dpi gives exactly 100.
                return Screen.dpi != 0 ? Screen.dpi / inchesToCentimeters : defaultDPI / inchesToCentimeters;
            }
        }
        /// <summary>
        /// Converts a pixel distance to cm distance
        /// </summary>
        public static float ScreenPixelsToCM(float pixelDistance)
        {
            // Example at the fallback density: 126 pixels divided by about 63 gives 2 cm.
            return pixelDistance / ScreenPixelsPerCm;
        }
    }
}
