// Stand-in for the Unity engine: UnityEngine.Collider, BoxCollider, SphereCollider, Collision and
// ContactPoint. A collider's shape is taken as its world axis-aligned bounds (a rotated box gives the
// box around its corners); Physics.cs tests those bounds for raycasts, triggers and collisions.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A shape that raycasts hit and that touches other shapes.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        private bool isEnabled = true;

        /// <summary>
        /// How many times the collider was switched off: its contacts before then are over, so switched on
        /// again it touches what it overlaps afresh (Enter), as in Unity.
        /// </summary>
        [NonSerialized]
        internal int switchedOffCount;

        public bool enabled
        {
            get { return this.isEnabled; }
            set
            {
                this.switchedOffCount += this.isEnabled && !value ? 1 : 0;
                this.isEnabled = value;
            }
        }

        /// <summary>
        /// The world bounds; empty (zero) while the collider or its object is off, as in Unity.
        /// </summary>
        public Bounds bounds
        {
            get { return this.IsLive ? this.WorldBounds() : default(Bounds); }
        }

        /// <summary>
        /// The Rigidbody on this object or the nearest parent, or null.
        /// </summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform current = this.transform; current != null; current = current.parent)
                {
                    Rigidbody body = current.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Enabled, on an active object: seen by queries and the physics step.
        /// </summary>
        internal bool IsLive
        {
            get { return this.enabled && !this.isDestroyed && this.gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// The shape's world bounds; a plain Collider has none, only a point at its transform.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(this.transform.position, Vector3.zero);
        }

        /// <summary>
        /// The world bounds of a local box (center, size) under this collider's transform.
        /// </summary>
        internal Bounds BoxToWorld(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Bounds box = new Bounds(this.transform.TransformPoint(center), Vector3.zero);
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 offset = new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, (corner & 4) == 0 ? -half.z : half.z);
                box.Encapsulate(this.transform.TransformPoint(center + offset));
            }
            return box;
        }
    }

    /// <summary>
    /// A box around a local center.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return this.BoxToWorld(this.center, this.size);
        }
    }

    /// <summary>
    /// A sphere around a local center; its radius scales with the largest axis of the lossy scale.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 scale = this.transform.lossyScale;
            float worldRadius = this.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            return new Bounds(this.transform.TransformPoint(this.center), Vector3.one * (2f * worldRadius));
        }
    }

    /// <summary>
    /// Where two colliders touch.
    /// </summary>
    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>
    /// What OnCollisionEnter/Stay/Exit get: the other collider and where the two touch.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;

        /// <summary>
        /// The other body's object when it has a Rigidbody, else the other collider's, as in Unity.
        /// </summary>
        public GameObject gameObject
        {
            get { return this.rigidbody != null ? this.rigidbody.gameObject : this.collider.gameObject; }
        }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }
    }
}
