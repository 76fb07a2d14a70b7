// Stand-in for the Unity engine: UnityEngine.Rigidbody, RigidbodyConstraints and ForceMode. No physics
// engine: a non-kinematic body moves by its velocity each physics step (with gravity where it uses it,
// stopping at the ground height 0) and bodies do not push each other; one moved by MovePosition slides along
// or stops at solid colliders without a Rigidbody. Physics.cs runs the step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Axes along or about which a body may not move, with Unity's bit values.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    /// <summary>
    /// How AddForce applies its vector, with Unity's values.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    /// <summary>
    /// A body moved by the physics step. position and rotation are its transform's.
    /// </summary>
    public partial class Rigidbody
    {
        /// <summary>
        /// Gravity's acceleration, as in a new Unity project.
        /// </summary>
        private static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;
        public Vector3 angularVelocity;

        private Vector3 linearVelocity;

        /// <summary>
        /// Set by Sleep: the body stays still until a velocity or force wakes it.
        /// </summary>
        [NonSerialized]
        private bool asleep;

        /// <summary>
        /// MovePosition and MoveRotation take effect at the next physics step, as in Unity.
        /// </summary>
        [NonSerialized]
        private Vector3? pendingPosition;

        [NonSerialized]
        private Quaternion? pendingRotation;

        public Vector3 position
        {
            get { return this.transform.position; }
            set { this.transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return this.transform.rotation; }
            set { this.transform.rotation = value; }
        }

        public Vector3 velocity
        {
            get { return this.linearVelocity; }
            set
            {
                this.linearVelocity = value;
                this.asleep &= value == Vector3.zero;
            }
        }

        public void MovePosition(Vector3 position)
        {
            this.pendingPosition = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            this.pendingRotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (this.isKinematic)
            {
                return;
            }
            float bodyMass = this.mass > 0f ? this.mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    force = force * (Time.deltaTime / bodyMass);
                    break;
                case ForceMode.Acceleration:
                    force = force * Time.deltaTime;
                    break;
                case ForceMode.Impulse:
                    force = force / bodyMass;
                    break;
            }
            this.linearVelocity += force;
            this.asleep = false;
        }

        public void Sleep()
        {
            this.linearVelocity = Vector3.zero;
            this.angularVelocity = Vector3.zero;
            this.asleep = true;
        }

        /// <summary>
        /// One physics step of this body: pending moves, then velocity (kinematic bodies only take moves).
        /// </summary>
        internal void StandInStep(float deltaTime)
        {
            if (this.pendingPosition != null || this.pendingRotation != null)
            {
                this.MoveUnlessStopped(this.pendingPosition ?? this.transform.position, this.pendingRotation ?? this.transform.rotation);
                this.pendingPosition = null;
                this.pendingRotation = null;
            }
            if (this.isKinematic || this.asleep)
            {
                return;
            }
            if (this.useGravity)
            {
                this.linearVelocity += Gravity * deltaTime;
            }
            this.linearVelocity = new Vector3(
                this.Frozen(RigidbodyConstraints.FreezePositionX) ? 0f : this.linearVelocity.x,
                this.Frozen(RigidbodyConstraints.FreezePositionY) ? 0f : this.linearVelocity.y,
                this.Frozen(RigidbodyConstraints.FreezePositionZ) ? 0f : this.linearVelocity.z);
            if (this.linearVelocity != Vector3.zero)
            {
                Vector3 old = this.transform.position;
                Vector3 moved = old + this.linearVelocity * deltaTime;
                if (moved.y < 0f && this.linearVelocity.y < 0f)
                {
                    // The ground stops a falling body (one already below it stays where it is).
                    moved.y = Math.Min(old.y, 0f);
                    this.linearVelocity.y = 0f;
                }
                this.transform.position = moved;
            }
            Vector3 spin = new Vector3(
                this.Frozen(RigidbodyConstraints.FreezeRotationX) ? 0f : this.angularVelocity.x,
                this.Frozen(RigidbodyConstraints.FreezeRotationY) ? 0f : this.angularVelocity.y,
                this.Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0f : this.angularVelocity.z);
            if (spin != Vector3.zero)
            {
                this.transform.rotation = Quaternion.AngleAxis(spin.magnitude * deltaTime * Mathf.Rad2Deg, spin) * this.transform.rotation;
            }
        }

        /// <summary>
        /// Takes the pending move, unless the body is non-kinematic and would newly overlap a solid collider
        /// without a Rigidbody (a wall): Unity's solver pushes such a body back out, so it slides along the
        /// wall (the move along z or along x only, first with its turn, then without) or stays where it was.
        /// </summary>
        private void MoveUnlessStopped(Vector3 position, Quaternion rotation)
        {
            Vector3 fromPosition = this.transform.position;
            Quaternion fromRotation = this.transform.rotation;
            List<Collider> touched = this.isKinematic || !this.detectCollisions ? null : StandInPlayer.StaticSolidsTouched(this);
            Vector3[] positions = { position, new Vector3(fromPosition.x, position.y, position.z), new Vector3(position.x, position.y, fromPosition.z) };
            foreach (Quaternion turn in new[] { rotation, fromRotation })
            {
                foreach (Vector3 place in positions)
                {
                    this.transform.position = place;
                    this.transform.rotation = turn;
                    if (touched == null || !StandInPlayer.StaticSolidsTouched(this).Exists(solid => !touched.Contains(solid)))
                    {
                        return;
                    }
                }
            }
            this.transform.position = fromPosition;
            this.transform.rotation = fromRotation;
        }

        private bool Frozen(RigidbodyConstraints axis)
        {
            return (this.constraints & axis) != 0;
        }
    }
}
