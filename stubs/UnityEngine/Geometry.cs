// Stand-in for the Unity engine: UnityEngine.Rect, Bounds and Ray.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D rectangle from a corner (x, y) and a size.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        /// <summary>
        /// These computed properties are read-only in this stub, while Unity's Rect also lets
        /// position, size, center and the min and max edges be set.
        /// </summary>
        public Vector2 position { get { return new Vector2(this.x, this.y); } }
        public Vector2 size { get { return new Vector2(this.width, this.height); } }
        public Vector2 center { get { return new Vector2(this.x + this.width / 2f, this.y + this.height / 2f); } }
        /// <summary>
        /// The edges are ordered here, so a negative width or height still gives xMin below xMax
        /// and Contains still finds points. Unity's xMin is simply x and its xMax is x + width. For
        /// x 10 and width -4, Unity gives 10 and 6, so its Contains(Vector2) is always false, while
        /// this stub gives 6 and 10.
        /// </summary>
        public float xMin { get { return Math.Min(this.x, this.x + this.width); } }
        public float xMax { get { return Math.Max(this.x, this.x + this.width); } }
        public float yMin { get { return Math.Min(this.y, this.y + this.height); } }
        public float yMax { get { return Math.Max(this.y, this.y + this.height); } }

        public bool Contains(Vector2 point)
        {
            return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.x, this.y, this.width, this.height);
        }
    }

    /// <summary>
    /// An axis-aligned box.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.extents = size * 0.5f;
        }

        public Vector3 size
        {
            get { return this.extents * 2f; }
            set { this.extents = value * 0.5f; }
        }

        public Vector3 min { get { return this.center - this.extents; } }
        public Vector3 max { get { return this.center + this.extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = this.min, hi = this.max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 lo = this.min, hi = this.max, olo = bounds.min, ohi = bounds.max;
            return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
        }

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(this.min, point), hi = Vector3.Max(this.max, point);
            this.center = (lo + hi) * 0.5f;
            this.extents = (hi - lo) * 0.5f;
        }

        public void Encapsulate(Bounds bounds)
        {
            this.Encapsulate(bounds.min);
            this.Encapsulate(bounds.max);
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Max(this.min, Vector3.Min(this.max, point));
        }

        /// <summary>
        /// Slab test: true with the distance along the ray where it enters the box (0 when it starts inside).
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = 0f, tMax = float.MaxValue;
            Vector3 lo = this.min, hi = this.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (Math.Abs(direction) < 1E-9f)
                {
                    if (origin < lo[axis] || origin > hi[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[axis] - origin) / direction, t2 = (hi[axis] - origin) / direction;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            return true;
        }

        public override string ToString()
        {
            return "Center: " + this.center + ", Extents: " + this.extents;
        }
    }

    /// <summary>
    /// A ray from an origin along a normalized direction.
    /// </summary>
    public struct Ray
    {
        private Vector3 rayOrigin;
        private Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.rayOrigin = origin;
            this.rayDirection = direction.normalized;
        }

        public Vector3 origin { get { return this.rayOrigin; } set { this.rayOrigin = value; } }
        public Vector3 direction { get { return this.rayDirection; } set { this.rayDirection = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return this.rayOrigin + this.rayDirection * distance;
        }

        public override string ToString()
        {
            return "Origin: " + this.rayOrigin + ", Dir: " + this.rayDirection;
        }
    }
}
