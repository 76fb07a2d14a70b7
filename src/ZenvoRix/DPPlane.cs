using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// An endless flat surface to drag on: through this object's position, facing its up.
    /// </summary>
    public class DPPlane : MonoBehaviour
    {
        /// <summary>
        /// Where the ray meets the plane (from either side), or null if it runs alongside or points
        /// away from it.
        /// </summary>
        public Vector3? Raycast(Ray ray)
        {
            Vector3 normal = this.transform.up;
            float facing = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(facing) < 1E-06f)
            {
                return null;
            }
            float distance = Vector3.Dot(this.transform.position - ray.origin, normal) / facing;
            if (distance < 0f)
            {
                return null;
            }
            return ray.origin + ray.direction * distance;
        }
    }
}
