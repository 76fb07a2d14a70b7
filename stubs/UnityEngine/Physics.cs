// Stand-in for the Unity engine: UnityEngine.Physics, RaycastHit, and the physics step of the player loop.
// Queries test the world bounds of enabled colliders on active objects. The step moves the Rigidbodies,
// then finds the overlapping collider pairs (sort and sweep on x) and sends OnTrigger*/OnCollision*
// Enter/Stay/Exit. Nothing pushes anything apart, but a non-kinematic body moved by MovePosition slides
// along or stops at solid colliders without a Rigidbody (Rigidbody.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What a raycast hit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Rigidbody rigidbody
        {
            get { return this.collider != null ? this.collider.attachedRigidbody : null; }
        }

        /// <summary>
        /// The hit body's transform when it has a Rigidbody, else the collider's, as in Unity.
        /// </summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = this.rigidbody;
                return body != null ? body.transform : this.collider != null ? this.collider.transform : null;
            }
        }
    }

    /// <summary>
    /// Scene queries against the colliders' world bounds. Triggers are hit (Unity's default).
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Every layer but Ignore Raycast.
        /// </summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest collider along the ray within maxDistance; as in Unity, one the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Queried(layerMask))
            {
                Bounds box = collider.WorldBounds();
                float distance;
                if (!box.Contains(ray.origin) && box.IntersectRay(ray, out distance) && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// True when a collider's bounds come within radius of the position.
        /// </summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider collider in Queried(layerMask))
            {
                if ((collider.WorldBounds().ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    return true;
                }
            }
            return false;
        }

        private static IEnumerable<Collider> Queried(int layerMask)
        {
            foreach (Collider collider in StandInPlayer.LiveComponents<Collider>())
            {
                if (collider.IsLive && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    yield return collider;
                }
            }
        }
    }

    public static partial class StandInPlayer
    {
        #region physics step

        /// <summary>
        /// A pair of colliders that touched at the last step; a is the one with the lower instance id.
        /// </summary>
        private sealed class ContactPair
        {
            internal Collider a;
            internal Collider b;
            internal Rigidbody bodyA;
            internal Rigidbody bodyB;
            internal bool trigger;
            internal Vector3 point;

            /// <summary>
            /// The colliders' switched-off counts when the pair was found: a pair whose collider was switched
            /// off and on since touches anew.
            /// </summary>
            internal long switchedOff;

            internal bool Continues(ContactPair before)
            {
                return before.trigger == this.trigger && before.switchedOff == this.switchedOff;
            }
        }

        private static Dictionary<long, ContactPair> contactPairs = new Dictionary<long, ContactPair>();

        static partial void ResetPhysics()
        {
            contactPairs.Clear();
        }

        /// <summary>
        /// Moves the bodies, then sends Enter/Stay for the pairs that touch now and Exit for those that stopped.
        /// </summary>
        static partial void PhysicsStep()
        {
            foreach (Rigidbody body in LiveComponents<Rigidbody>())
            {
                if (body.gameObject.activeInHierarchy)
                {
                    body.StandInStep(Time.deltaTime);
                }
            }
            Dictionary<long, ContactPair> previous = contactPairs;
            contactPairs = FindContactPairs();
            List<KeyValuePair<ContactPair, string>> messages = new List<KeyValuePair<ContactPair, string>>();
            foreach (KeyValuePair<long, ContactPair> entry in previous)
            {
                ContactPair now;
                if (!contactPairs.TryGetValue(entry.Key, out now) || !now.Continues(entry.Value))
                {
                    messages.Add(new KeyValuePair<ContactPair, string>(entry.Value, "Exit"));
                }
            }
            foreach (KeyValuePair<long, ContactPair> entry in contactPairs)
            {
                ContactPair before;
                bool stays = previous.TryGetValue(entry.Key, out before) && entry.Value.Continues(before);
                messages.Add(new KeyValuePair<ContactPair, string>(entry.Value, stays ? "Stay" : "Enter"));
            }
            foreach (KeyValuePair<ContactPair, string> message in messages)
            {
                SendContact(message.Key, message.Value);
            }
        }

        private sealed class Entry
        {
            internal Collider collider;
            internal Bounds bounds;
            internal Rigidbody body;
        }

        /// <summary>
        /// The pairs of live colliders whose bounds overlap and that Unity would report: at least one has a
        /// Rigidbody (not the same one), and a collision (neither a trigger) needs a non-kinematic body.
        /// </summary>
        private static Dictionary<long, ContactPair> FindContactPairs()
        {
            List<Entry> entries = new List<Entry>();
            foreach (Collider collider in LiveComponents<Collider>())
            {
                if (!collider.IsLive)
                {
                    continue;
                }
                Rigidbody body = collider.attachedRigidbody;
                if (body == null || body.detectCollisions)
                {
                    entries.Add(new Entry { collider = collider, bounds = collider.WorldBounds(), body = body });
                }
            }
            entries.Sort((x, y) =>
            {
                int byX = x.bounds.min.x.CompareTo(y.bounds.min.x);
                return byX != 0 ? byX : x.collider.GetInstanceID().CompareTo(y.collider.GetInstanceID());
            });
            Dictionary<long, ContactPair> pairs = new Dictionary<long, ContactPair>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry first = entries[i];
                float maxX = first.bounds.max.x;
                for (int j = i + 1; j < entries.Count && entries[j].bounds.min.x <= maxX; j++)
                {
                    Entry second = entries[j];
                    if ((first.body == null && second.body == null) || ReferenceEquals(first.body, second.body) || !first.bounds.Intersects(second.bounds))
                    {
                        continue;
                    }
                    bool trigger = first.collider.isTrigger || second.collider.isTrigger;
                    if (!trigger && (first.body == null || first.body.isKinematic) && (second.body == null || second.body.isKinematic))
                    {
                        continue;
                    }
                    bool firstIsA = first.collider.GetInstanceID() < second.collider.GetInstanceID();
                    Entry a = firstIsA ? first : second, b = firstIsA ? second : first;
                    Vector3 lo = Vector3.Max(a.bounds.min, b.bounds.min), hi = Vector3.Min(a.bounds.max, b.bounds.max);
                    long key = ((long)a.collider.GetInstanceID() << 32) | (uint)b.collider.GetInstanceID();
                    pairs[key] = new ContactPair
                    {
                        a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body, trigger = trigger, point = (lo + hi) * 0.5f,
                        switchedOff = ((long)a.collider.switchedOffCount << 32) | (uint)b.collider.switchedOffCount
                    };
                }
            }
            return pairs;
        }

        /// <summary>
        /// The solid (non-trigger) colliders without a Rigidbody that the body's own solid colliders overlap.
        /// </summary>
        internal static List<Collider> StaticSolidsTouched(Rigidbody body)
        {
            List<Collider> own = new List<Collider>(), statics = new List<Collider>();
            foreach (Collider collider in LiveComponents<Collider>())
            {
                if (!collider.IsLive || collider.isTrigger)
                {
                    continue;
                }
                Rigidbody attached = collider.attachedRigidbody;
                if (attached == null)
                {
                    statics.Add(collider);
                }
                else if (ReferenceEquals(attached, body))
                {
                    own.Add(collider);
                }
            }
            return statics.FindAll(solid => own.Exists(part => part.WorldBounds().Intersects(solid.WorldBounds())));
        }

        /// <summary>
        /// Sends OnTrigger{phase}(other collider) or OnCollision{phase}(Collision) to both sides.
        /// </summary>
        private static void SendContact(ContactPair pair, string phase)
        {
            if (pair.trigger)
            {
                SendToSide(pair.a, pair.bodyA, "OnTrigger" + phase, pair.b);
                SendToSide(pair.b, pair.bodyB, "OnTrigger" + phase, pair.a);
                return;
            }
            ContactPoint[] contacts = { new ContactPoint { point = pair.point } };
            SendToSide(pair.a, pair.bodyA, "OnCollision" + phase, new Collision { collider = pair.b, rigidbody = pair.bodyB, contacts = contacts });
            SendToSide(pair.b, pair.bodyB, "OnCollision" + phase, new Collision { collider = pair.a, rigidbody = pair.bodyA, contacts = contacts });
        }

        /// <summary>
        /// A side hears through the scripts on its collider's object and on its body's object if that is
        /// another; as in Unity, disabled scripts hear too, inactive objects do not.
        /// </summary>
        private static void SendToSide(Collider collider, Rigidbody body, string message, object argument)
        {
            SendToObject(collider.gameObject, message, argument);
            if (body != null && !ReferenceEquals(body.gameObject, collider.gameObject))
            {
                SendToObject(body.gameObject, message, argument);
            }
        }

        private static void SendToObject(GameObject go, string message, object argument)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null && !script.isDestroyed)
                {
                    script.SendStandInMessage(message, argument);
                }
            }
        }

        #endregion physics step
    }
}
