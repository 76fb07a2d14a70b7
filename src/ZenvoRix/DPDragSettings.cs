/*
 * Serializable bundle of drag options edited in the inspector or from code. The class only holds
 * values and has no behaviour of its own.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
    [Serializable]
    public class DPDragSettings
    {
        [Tooltip("StartDragging/StopDragging fired automatically")]
        public bool autoStartStop = true;

        [Tooltip("You can set it both in inspector and code")]
        public DPDragModeType dragModeType;

        [Tooltip("Handles custom dragging pivot")]
        public DPDragCustomPivot customPivot = new DPDragCustomPivot();

        [Tooltip("IF you don't specify receivers here, it will try to GetComponent on this GameObject")]
        public DPRaycastReceiver[] raycastReceivers;

        [Tooltip("Drag speed multiplier")]
        public float moveSpeed = 1f;

        /// <summary>
        /// The Range attribute only limits the inspector slider, so code can still assign values
        /// outside 0 to 1.
        /// </summary>
        [Tooltip("Drag speed factor")]
        [Range(0f, 1f)]
        public float rotationSpeed = 0.2f;

        [Tooltip("Initial touch offset in screen space")]
        public bool keepInitialTouchScreenOffset;

        [Tooltip("Object's rotation will be alligned with current collider's normal")]
        public bool alignWithSurfaceNormals;

        [Tooltip("Max speed of rigidbody after release")]
        public float maxReleaseSpeed = 50f;

        [Tooltip("Max angular speed of rigidbody after release")]
        public float maxReleaseAngularSpeed = 30f;

        [Tooltip("If you dont specify camera here, it will try to get Camera.main")]
        public Camera raycastCamera;

        [Tooltip("Keep it zero if you don't want to start drag right after touch")]
        public float startDistanceThreshold;

        /// <summary>
        /// Defaults to 4, below the 16 touches that DPInput tracks at most.
        /// </summary>
        [Tooltip("Max number of touches that can be used to drag")]
        public int maxTouches = 4;

        /// <summary>
        /// Being a const, it is not serialized, is not shown in the inspector and is the same for
        /// every instance.
        /// </summary>
        public const float constSpeedMultiplier = 10f;
    }
}
