// Stand-in for the Unity engine: UnityEngine.RectTransform and RectTransformUtility. A rect comes from the
// parent's rect, the anchors, the pivot and sizeDelta; the Transform's localPosition is the stored state and
// anchoredPosition is read and written through it (localPosition = anchor reference point + anchoredPosition).
// Canvases keep their root rect in screen pixels (UI/Canvas.cs), so world positions of UI are screen points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The Transform of a UI element: a rectangle placed in its parent's rectangle.
    /// </summary>
    public partial class RectTransform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        #region layout

        public Vector2 anchorMin
        {
            get { return this.anchorMinValue; }
            set { this.ChangeLayout(() => this.anchorMinValue = value); }
        }

        public Vector2 anchorMax
        {
            get { return this.anchorMaxValue; }
            set { this.ChangeLayout(() => this.anchorMaxValue = value); }
        }

        public Vector2 pivot
        {
            get { return this.pivotValue; }
            set { this.ChangeLayout(() => this.pivotValue = value); }
        }

        public Vector2 sizeDelta
        {
            get { return this.sizeDeltaValue; }
            set { this.ChangeLayout(() => this.sizeDeltaValue = value); }
        }

        /// <summary>
        /// The pivot's place relative to the anchor reference point (the anchors, lerped by the pivot where
        /// they are apart), in the parent's units.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = this.localPosition;
                Vector2 reference = this.AnchorReferencePoint();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector2 reference = this.AnchorReferencePoint();
                this.localPosition = new Vector3(value.x + reference.x, value.y + reference.y, this.localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 anchored = this.anchoredPosition;
                return new Vector3(anchored.x, anchored.y, this.localPosition.z);
            }
            set
            {
                Vector2 reference = this.AnchorReferencePoint();
                this.localPosition = new Vector3(value.x + reference.x, value.y + reference.y, value.z);
            }
        }

        /// <summary>
        /// The rectangle in local space: the pivot is at the origin.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = this.ParentRect().size;
                float width = parentSize.x * (this.anchorMaxValue.x - this.anchorMinValue.x) + this.sizeDeltaValue.x;
                float height = parentSize.y * (this.anchorMaxValue.y - this.anchorMinValue.y) + this.sizeDeltaValue.y;
                return new Rect(-this.pivotValue.x * width, -this.pivotValue.y * height, width, height);
            }
        }

        /// <summary>
        /// The corners in world space: bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect local = this.rect;
            fourCornersArray[0] = this.TransformPoint(new Vector3(local.xMin, local.yMin, 0f));
            fourCornersArray[1] = this.TransformPoint(new Vector3(local.xMin, local.yMax, 0f));
            fourCornersArray[2] = this.TransformPoint(new Vector3(local.xMax, local.yMax, 0f));
            fourCornersArray[3] = this.TransformPoint(new Vector3(local.xMax, local.yMin, 0f));
        }

        private Rect ParentRect()
        {
            RectTransform parentRect = this.parent as RectTransform;
            return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
        }

        private Vector2 AnchorReferencePoint()
        {
            Rect parentRect = this.ParentRect();
            float x = Mathf.LerpUnclamped(this.anchorMinValue.x, this.anchorMaxValue.x, this.pivotValue.x);
            float y = Mathf.LerpUnclamped(this.anchorMinValue.y, this.anchorMaxValue.y, this.pivotValue.y);
            return new Vector2(parentRect.x + parentRect.width * x, parentRect.y + parentRect.height * y);
        }

        /// <summary>
        /// Makes a change to the rect and keeps the anchoredPosition of this element and of the UI under it,
        /// as Unity does when a rect changes.
        /// </summary>
        internal void ChangeLayout(Action change)
        {
            List<KeyValuePair<RectTransform, Vector2>> kept = new List<KeyValuePair<RectTransform, Vector2>>();
            CollectAnchored(this, kept);
            change();
            foreach (KeyValuePair<RectTransform, Vector2> entry in kept)
            {
                entry.Key.anchoredPosition = entry.Value;
            }
        }

        private static void CollectAnchored(RectTransform node, List<KeyValuePair<RectTransform, Vector2>> kept)
        {
            kept.Add(new KeyValuePair<RectTransform, Vector2>(node, node.anchoredPosition));
            foreach (Transform child in node.children)
            {
                RectTransform childRect = child as RectTransform;
                if (childRect != null)
                {
                    CollectAnchored(childRect, kept);
                }
            }
        }

        /// <summary>
        /// Where a screen point meets this rectangle's plane, in local space; false when the plane is seen
        /// edge-on or the element is scaled flat. Every canvas counts as screen space: world is screen pixels.
        /// </summary>
        internal bool ScreenToLocal(Vector2 screenPoint, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 scale = this.lossyScale;
            Vector3 normal = this.rotation * Vector3.forward;
            if (scale.x == 0f || scale.y == 0f || Math.Abs(normal.z) < 1E-6f)
            {
                return false;
            }
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
            float distance = Vector3.Dot(this.position - origin, normal) / normal.z;
            Vector3 local = this.InverseTransformPoint(origin + new Vector3(0f, 0f, distance));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        #endregion layout
    }

    /// <summary>
    /// Screen-point helpers for RectTransforms.
    /// </summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point in the rectangle's local space. The camera is not needed: every canvas is laid
        /// out in screen pixels.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            return rect.ScreenToLocal(screenPoint, out localPoint);
        }
    }
}
