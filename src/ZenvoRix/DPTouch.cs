/*
 * Mutable record of one touch, passed between DPInput, the simulators and event handlers. DPInput
 * reuses instances through a pool, which Init and Reset support.
 */
using UnityEngine;

namespace ZenvoRix
{
    /// <summary >
    /// DPTouch is a data structure represent touch information
    /// </summary >
    public class DPTouch
    {
        /// <summary>
        /// int.MinValue marks an object holding no finger, set by the parameterless constructor and
        /// by Reset.
        /// </summary>
        public int fingerId;
        public TouchPhase touchPhase;
        public Vector2 touchPosition;
        public Vector2 deltaPosition;
        public float deltaTime;
        public bool isFake;
        public bool isOverUI;
        /// <summary>
        /// Neither constructor nor Init sets it, so a reused object starts with null only because
        /// Reset cleared it.
        /// </summary>
        public DPRaycastReceiver raycastReceiver;
        /// <summary>
        /// The second constructor and Init copy it from touchPosition, and nothing here updates it
        /// afterwards, so it keeps where the touch began.
        /// </summary>
        public Vector2 startPosition;

        public DPTouch()
        {
            fingerId = int.MinValue;
        }

        public DPTouch(int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false)
        {
            this.fingerId = fingerId;
            this.touchPhase = touchPhase;
            this.touchPosition = touchPosition;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
            this.isOverUI = isOverUI;
            this.isFake = isFake;
            this.startPosition = touchPosition;
        }

        /// <summary>
        /// Does the same assignments as the constructor on an existing object and returns it, so a
        /// pooled instance can be filled in one expression such as Pop().Init(...).
        /// </summary>
        public DPTouch Init(int fingerId, TouchPhase touchPhase, Vector2 touchPosition, Vector2 deltaPosition, float deltaTime, bool isOverUI, bool isFake = false)
        {
            this.fingerId = fingerId;
            this.touchPhase = touchPhase;
            this.touchPosition = touchPosition;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
            this.isOverUI = isOverUI;
            this.isFake = isFake;
            this.startPosition = touchPosition;
            return this;
        }

        public void Reset()
        {
            fingerId = int.MinValue;
            // A reset object reads as Canceled, not Ended.
            touchPhase = TouchPhase.Canceled;
            touchPosition = Vector2.zero;
            deltaPosition = Vector2.zero;
            deltaTime = 0f;
            startPosition = Vector2.zero;
            isFake = false;
            isOverUI = false;
            raycastReceiver = null;
        }
        
        public override string ToString()
        {
            // startPosition and raycastReceiver are left out of the text.
            return
                "finger id : " + fingerId +
                "\ntouchPhase : " + touchPhase +
                "\ntouchPosition : " + touchPosition +
                "\ndeltaPosition : " + deltaPosition +
                "\ndeltaTime : " + deltaTime +
                "\nisOverUI : " + isOverUI +
                "\nisFake : " + isFake;
        }
    }
}
