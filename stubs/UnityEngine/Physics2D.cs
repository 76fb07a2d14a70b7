// Stand-in for the Unity engine: UnityEngine.Collider2D, BoxCollider2D, Physics2D's raycasts and
// RaycastHit2D. A 2D collider's shape is its world bounds in the x-y plane; a ray that starts inside a
// collider hits it at its origin, as Unity's 2D queries do by default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A 2D shape that 2D raycasts hit.
    /// </summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// The shape's world bounds; a plain Collider2D has none, only a point at its transform.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(this.transform.position, Vector3.zero);
        }
    }

    /// <summary>
    /// A rectangle in the object's x-y plane around a local offset.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        internal override Bounds WorldBounds()
        {
            Bounds box = new Bounds(this.transform.TransformPoint(this.offset), Vector3.zero);
            for (int corner = 0; corner < 4; corner++)
            {
                Vector2 half = new Vector2((corner & 1) == 0 ? -this.size.x : this.size.x, (corner & 2) == 0 ? -this.size.y : this.size.y) * 0.5f;
                box.Encapsulate(this.transform.TransformPoint(this.offset + half));
            }
            return box;
        }
    }

    /// <summary>
    /// What a 2D raycast hit; default (no collider) when it hit nothing.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform
        {
            get { return this.collider != null ? this.collider.transform : null; }
        }
    }

    /// <summary>
    /// 2D scene queries in the x-y plane against enabled 2D colliders on active objects.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// The nearest hit, or a default RaycastHit2D.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>
        /// Every hit within distance, nearest first.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in StandInPlayer.LiveComponents<Collider2D>())
            {
                if (!collider.isActiveAndEnabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float along;
                if (Enters(collider.WorldBounds(), origin, direction, out along) && along <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, point = origin + direction * along, distance = along });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        /// <summary>
        /// Slab test in x-y: where along the ray it enters the box (0 when it starts inside).
        /// </summary>
        private static bool Enters(Bounds box, Vector2 origin, Vector2 direction, out float along)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            Vector3 lo = box.min, hi = box.max;
            along = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(direction[axis]) < 1E-9f)
                {
                    if (origin[axis] < lo[axis] || origin[axis] > hi[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[axis] - origin[axis]) / direction[axis], t2 = (hi[axis] - origin[axis]) / direction[axis];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                {
                    return false;
                }
            }
            along = tMin;
            return true;
        }
    }
}
