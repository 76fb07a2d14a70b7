using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// The surfaces an object can be dragged over: its colliders, and a fallback plane where the
    /// finger is off them.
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
            float nearestDistance = float.MaxValue;
            foreach (Collider areaCollider in this.colliders)
            {
                RaycastHit hit;
                if (areaCollider != null && areaCollider.Raycast(ray, out hit, this.rayDistance) && hit.distance < nearestDistance)
                {
                    nearestDistance = hit.distance;
                    nearest = hit.point;
                    normal = hit.normal;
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
    }
}
