// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent and UnityEvent<T0>. The listeners live in one
// list that Instantiate copies (rebinding those of the copied objects to the copies), which plays the part
// of Unity's persistent listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// The listener list of an event.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        // Not [NonSerialized]: Instantiate copies the listeners.
        private readonly List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate listener)
        {
            if (listener != null)
            {
                this.listeners.Add(listener);
            }
        }

        /// <summary>
        /// Removes every registration of the same method on the same target.
        /// </summary>
        internal void Remove(Delegate listener)
        {
            this.listeners.RemoveAll(existing => existing.Equals(listener));
        }

        /// <summary>
        /// The listeners at the moment of the call: a listener added or removed while the event runs
        /// takes effect from the next call.
        /// </summary>
        internal Delegate[] Snapshot()
        {
            return this.listeners.ToArray();
        }
    }

    /// <summary>
    /// An event without arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            this.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            this.Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in this.Snapshot())
            {
                ((UnityAction)listener)();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            this.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            this.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in this.Snapshot())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
