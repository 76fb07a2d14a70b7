// Stand-in for the Unity engine: UnityEngine.AnimationClip, AnimationEvent and WrapMode. A clip has no
// curves here: it is a name, a length, a wrap mode and the events that the Animation component fires as
// its time passes them.
using System;

namespace UnityEngine
{
    /// <summary>
    /// How a clip goes on at its end.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>
    /// A legacy animation clip: length, wrap mode and events.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        private AnimationEvent[] clipEvents = new AnimationEvent[0];

        /// <summary>
        /// Length in seconds (read-only in Unity; the stand-in's start program sets it).
        /// </summary>
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// The events, ordered by time.
        /// </summary>
        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])this.clipEvents.Clone(); }
            set
            {
                AnimationEvent[] sorted = value != null ? (AnimationEvent[])value.Clone() : new AnimationEvent[0];
                Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
                this.clipEvents = sorted;
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            AnimationEvent[] more = new AnimationEvent[this.clipEvents.Length + 1];
            this.clipEvents.CopyTo(more, 0);
            more[more.Length - 1] = evt;
            this.events = more;
        }

        internal AnimationEvent[] EventList
        {
            get { return this.clipEvents; }
        }
    }

    /// <summary>
    /// A call of a script method by name at a time in a clip.
    /// </summary>
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        /// <summary>
        /// The argument for a receiver whose one parameter has this type; false if no parameter fits.
        /// </summary>
        internal bool TryArgumentFor(Type type, out object argument)
        {
            argument = null;
            if (type == typeof(string))
            {
                argument = this.stringParameter;
            }
            else if (type == typeof(float))
            {
                argument = this.floatParameter;
            }
            else if (type == typeof(int))
            {
                argument = this.intParameter;
            }
            else if (type == typeof(AnimationEvent))
            {
                argument = this;
            }
            else if (typeof(Object).IsAssignableFrom(type) && (this.objectReferenceParameter == null || type.IsInstanceOfType(this.objectReferenceParameter)))
            {
                argument = this.objectReferenceParameter;
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
