using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A point of the dragged object, in its own space, that is held under the finger instead of its
    /// origin; shown as a sphere gizmo when the object is selected.
    /// </summary>
    [Serializable]
    public class DPDragCustomPivot
    {
        public bool enabled;
        public Vector3 pivot;
        public Color pivotGizmoColor = Color.yellow;
        public float pivotGizmoSize = 0.1f;
    }
}
