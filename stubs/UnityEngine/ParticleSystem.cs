// Stand-in for the Unity engine: UnityEngine.ParticleSystem, its emission module, MinMaxCurve and
// ParticleSystemStopBehavior. No particles are made: a system keeps its settings and its playback, which
// runs for its duration (or on while looping) and stops when its object goes inactive; playOnAwake
// starts it when its object becomes active.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    /// <summary>
    /// A particle effect.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5f;
        public Color startColor = Color.white;
        public bool playOnAwake = true;

        private MinMaxCurve rateOverTime = new MinMaxCurve(10f);

        [NonSerialized]
        private bool playing;

        [NonSerialized]
        private float playTime;

        [NonSerialized]
        private bool wasActive;

        public bool isPlaying
        {
            get { return this.playing; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            this.Play(true);
        }

        /// <summary>
        /// Starts this system (and its children) from time 0; a playing system goes on.
        /// </summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in this.Systems(withChildren))
            {
                if (!system.playing)
                {
                    system.playing = true;
                    system.playTime = 0f;
                }
            }
        }

        public void Stop(bool withChildren)
        {
            this.Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        /// <summary>
        /// Stops playback; with no particles here both behaviours leave nothing behind.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem system in this.Systems(withChildren))
            {
                system.playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? this.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        /// <summary>
        /// One frame: an inactive system stops, one that became active plays if playOnAwake, a playing
        /// one advances and ends after its duration unless it loops.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (!this.gameObject.activeInHierarchy)
            {
                this.playing = false;
                this.wasActive = false;
                return;
            }
            if (!this.wasActive)
            {
                this.wasActive = true;
                if (this.playOnAwake)
                {
                    this.Play(false);
                }
            }
            if (!this.playing)
            {
                return;
            }
            this.playTime += deltaTime;
            if (this.playTime >= this.duration - 0.0001f)
            {
                if (this.loop && this.duration > 0f)
                {
                    this.playTime -= this.duration;
                }
                else
                {
                    this.playing = false;
                }
            }
        }

        /// <summary>
        /// The emission settings of a system; writes go to the system.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return this.system.rateOverTime; }
                set { this.system.rateOverTime = value; }
            }
        }

        /// <summary>
        /// A value that may vary between two constants (only constants here).
        /// </summary>
        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                this.constantMin = constant;
                this.constantMax = constant;
            }

            public float constant
            {
                get { return this.constantMax; }
                set { this.constantMax = value; }
            }
        }
    }

    public static partial class StandInPlayer
    {
        static partial void ParticleStep()
        {
            foreach (ParticleSystem system in LiveComponents<ParticleSystem>())
            {
                if (!system.isDestroyed)
                {
                    system.Step(Time.deltaTime);
                }
            }
        }
    }
}
