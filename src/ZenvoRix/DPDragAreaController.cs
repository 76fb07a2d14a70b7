using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// The surfaces an object can be dragged over: its colliders (taken by their bounds), and a
    /// fallback plane where the finger is off them.
    /// </summary>
    public class DPDragAreaController : MonoBehaviour
    {
        public List<Collider> colliders = new List<Collider>();
        public DPPlane fallbackPlane;

        /// <summary>
        /// How far a ray looks for the colliders.
        /// </summary>
        public float rayDistance = 1000f;

        public int CollidersCount
        {
            get { return this.colliders.Count; }
        }

        /// <summary>
        /// The nearest point where the ray meets a collider of the area, else the fallback plane, with
        /// the surface's normal there; null (and no normal) when it meets neither.
        /// </summary>
        public Vector3? Raycast(Ray ray, out Vector3? normal)
        {
            normal = null;
            Vector3? nearest = null;
            float nearestDistance = this.rayDistance;
            foreach (Collider areaCollider in this.colliders)
            {
                float distance;
                if (areaCollider != null && areaCollider.enabled && areaCollider.bounds.IntersectRay(ray, out distance) && distance <= nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = ray.GetPoint(distance);
                    normal = EntryNormal(areaCollider.bounds, ray, nearest.Value);
                }
            }
            if (nearest == null && this.fallbackPlane != null)
            {
                nearest = this.fallbackPlane.Raycast(ray);
                if (nearest != null)
                {
                    normal = this.fallbackPlane.transform.up;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The normal of the box's face the ray came in through: the face nearest the point among
        /// those facing the ray.
        /// </summary>
        private static Vector3 EntryNormal(Bounds box, Ray ray, Vector3 point)
        {
            int axis = 0;
            float closest = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (ray.direction[i] == 0f)
                {
                    continue;
                }
                float face = ray.direction[i] > 0f ? box.min[i] : box.max[i];
                float gap = Mathf.Abs(point[i] - face);
                if (gap < closest)
                {
                    closest = gap;
                    axis = i;
                }
            }
            Vector3 normal = Vector3.zero;
            normal[axis] = -Mathf.Sign(ray.direction[axis]);
            return normal;
        }
    }
}
