// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent, NavMesh and NavMeshHit. There is no baked
// mesh: the walkable surface is the ground plane y = 0, and an agent goes in a straight line toward its
// destination on it (its own height kept), turning to face its motion and stopping within its
// stopping distance.
using System;

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves its object toward a destination, in the navigation step of each frame.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float height = 2f;

        /// <summary>
        /// While set, the agent keeps its path but does not move.
        /// </summary>
        [NonSerialized]
        public bool isStopped;

        [NonSerialized]
        private bool hasPath;

        [NonSerialized]
        private Vector3 target;

        [NonSerialized]
        private Vector3 currentVelocity;

        /// <summary>
        /// The path's end on the ground plane; the agent's own position when it has no path.
        /// </summary>
        public Vector3 destination
        {
            get { return this.hasPath ? this.target : this.transform.position; }
            set { this.SetDestination(value); }
        }

        /// <summary>
        /// True while the agent is enabled on an active object: the whole ground plane is walkable.
        /// </summary>
        public bool isOnNavMesh
        {
            get { return this.isActiveAndEnabled; }
        }

        /// <summary>
        /// The straight distance left on the ground plane; 0 without a path.
        /// </summary>
        public float remainingDistance
        {
            get { return this.hasPath ? Flat(this.target - this.transform.position).magnitude : 0f; }
        }

        public Vector3 velocity
        {
            get { return this.currentVelocity; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!this.isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = new Vector3(target.x, 0f, target.z);
            this.hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            this.hasPath = false;
            this.currentVelocity = Vector3.zero;
        }

        /// <summary>
        /// Puts the agent at the position at once, placed afresh on the mesh (so no longer stopped); the path
        /// is kept.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            this.transform.position = newPosition;
            this.isStopped = false;
            return true;
        }

        /// <summary>
        /// An agent that is switched off or on starts again without a path, not stopped.
        /// </summary>
        internal override void OnStandInActiveChanged(bool active)
        {
            this.ResetPath();
            this.isStopped = false;
        }

        /// <summary>
        /// One frame of motion: straight toward the target at speed, facing the way it goes.
        /// </summary>
        internal void StandInMove(float deltaTime)
        {
            this.currentVelocity = Vector3.zero;
            if (!this.hasPath || this.isStopped || deltaTime <= 0f)
            {
                return;
            }
            Vector3 toTarget = Flat(this.target - this.transform.position);
            float step = Math.Min(this.speed * deltaTime, toTarget.magnitude - this.stoppingDistance);
            if (step <= 0f)
            {
                return;
            }
            Vector3 motion = toTarget.normalized * step;
            this.transform.position += motion;
            this.transform.rotation = Quaternion.LookRotation(motion);
            this.currentVelocity = motion / deltaTime;
        }

        private static Vector3 Flat(Vector3 vector)
        {
            return new Vector3(vector.x, 0f, vector.z);
        }
    }

    /// <summary>
    /// A point found on the walkable surface.
    /// </summary>
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>
    /// Queries of the walkable surface, which is the ground plane y = 0.
    /// </summary>
    public static class NavMesh
    {
        /// <summary>
        /// The nearest ground point (y = 0) below or above the point, if it lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default(NavMeshHit);
            if (Math.Abs(sourcePosition.y) > maxDistance)
            {
                return false;
            }
            hit.position = new Vector3(sourcePosition.x, 0f, sourcePosition.z);
            return true;
        }
    }
}

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        /// <summary>
        /// Moves every active agent along its path.
        /// </summary>
        static partial void NavigationStep()
        {
            foreach (AI.NavMeshAgent agent in LiveComponents<AI.NavMeshAgent>())
            {
                if (agent.isActiveAndEnabled)
                {
                    agent.StandInMove(Time.deltaTime);
                }
            }
        }
    }
}
