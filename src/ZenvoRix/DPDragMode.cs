using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// How a dragged object follows the finger: moved or turned, by its transform or (with a
    /// rigidbody) by physics.
    /// </summary>
    public enum DPDragModeType
    {
        MoveTransform,
        RotateTransform,
        MovePhysics,
        RotatePhysics
    }

    /// <summary>
    /// What a DPDrag does with its object in one drag mode. DPDrag.SetMode makes the mode for its
    /// DPDragModeType; DPDrag then calls DPUpdate every frame (if HasDpUpdate) and DPFixedUpdate every
    /// physics step (if HasDPFixedUpdate) with the point under the finger on the drag area and the
    /// area's normal there (null when the finger is off the area).
    /// </summary>
    public abstract class DPDragMode
    {
        public DPDragModeType dragModeType;

        protected readonly DPDrag drag;

        protected DPDragMode(DPDrag drag, DPDragModeType dragModeType)
        {
            this.drag = drag;
            this.dragModeType = dragModeType;
        }

        public virtual bool HasDpUpdate()
        {
            return false;
        }

        public virtual bool HasDPFixedUpdate()
        {
            return false;
        }

        public virtual void StartDragging()
        {
        }

        public virtual void StopDragging()
        {
        }

        public virtual void DPUpdate(Vector3? targetPosition, Vector3? targetNormal)
        {
        }

        public virtual void DPFixedUpdate(Vector3? targetPosition, Vector3? targetNormal)
        {
        }
    }

    /// <summary>
    /// MoveTransform: the object glides to the point under the finger each frame (a fraction of the
    /// way set by moveSpeed), and turns its up to the surface's normal if alignWithSurfaceNormals.
    /// </summary>
    public class DPDragModeMoveTransform : DPDragMode
    {
        public DPDragModeMoveTransform(DPDrag drag)
            : base(drag, DPDragModeType.MoveTransform)
        {
        }

        public override bool HasDpUpdate()
        {
            return true;
        }

        public override void DPUpdate(Vector3? targetPosition, Vector3? targetNormal)
        {
            if (!targetPosition.HasValue)
            {
                return;
            }
            Transform target = this.drag.MyTransform;
            DPDragSettings settings = this.drag.Settings;
            float step = Mathf.Clamp01(settings.moveSpeed * DPDragSettings.constSpeedMultiplier * Time.deltaTime);
            target.position = Vector3.Lerp(target.position, targetPosition.Value, step);
            if (settings.alignWithSurfaceNormals && targetNormal.HasValue)
            {
                Quaternion aligned = Quaternion.FromToRotation(target.up, targetNormal.Value) * target.rotation;
                target.rotation = Quaternion.Slerp(target.rotation, aligned, settings.rotationSpeed);
            }
        }
    }
}
