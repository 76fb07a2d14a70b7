using System;
using System.Collections.Generic;

namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Hands out one shared instance per event type, so a publisher and its subscribers meet without
    /// knowing each other.
    /// </summary>
    public static class DPBaseEventAggregator
    {
        private static readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        /// <summary>
        /// The event of type T, created on first use and kept for the rest of the run.
        /// </summary>
        public static T GetEvent<T>() where T : new()
        {
            object found;
            if (!events.TryGetValue(typeof(T), out found))
            {
                found = new T();
                events[typeof(T)] = found;
            }

            return (T)found;
        }
    }

    /// <summary>
    /// An event carrying a payload: Publish calls every subscriber in subscription order. Nothing is
    /// kept for subscribers that come later.
    /// </summary>
    public class DPBaseEvent<TPayload>
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            this.subscribers.Add(action);
        }

        /// <summary>
        /// Calls the subscribers present when publishing starts.
        /// </summary>
        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in this.subscribers.ToArray())
            {
                subscriber(payload);
            }
        }
    }
}
