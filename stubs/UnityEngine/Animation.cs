// Stand-in for the Unity engine: UnityEngine.Animation (legacy), AnimationState and PlayMode. Nothing is
// moved (clips have no curves): each playing state advances its time by deltaTime * speed every frame,
// fades its weight, stops (and rewinds) at the end of a clip that does not loop, and fires the clip's
// AnimationEvents on the scripts of its GameObject as its time passes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    /// <summary>
    /// The playback of one clip in an Animation component.
    /// </summary>
    public sealed class AnimationState
    {
        /// <summary>
        /// Slack for float time reaching a clip's end.
        /// </summary>
        private const float EndSlack = 0.0001f;

        private readonly Animation owner;
        private readonly AnimationClip stateClip;
        private readonly string stateName;

        internal bool playing;
        internal float targetWeight;
        internal float fadeRate;
        internal bool stopWhenFaded;

        /// <summary>
        /// Counts starts and stops, so an event handler that restarts or stops the state ends the step.
        /// </summary>
        internal int run;

        /// <summary>
        /// Set when the state starts or wraps: events at the current time fire on the next step too.
        /// </summary>
        private bool atStart;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.stateClip = clip;
            this.stateName = name;
            this.speed = 1f;
            this.wrapMode = clip.wrapMode;
        }

        public AnimationClip clip
        {
            get { return this.stateClip; }
        }

        public string name
        {
            get { return this.stateName; }
        }

        public float length
        {
            get { return this.stateClip.length; }
        }

        public float speed { get; set; }
        public float time { get; set; }
        public int layer { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        public float normalizedTime
        {
            get { return this.length > 0f ? this.time / this.length : 0f; }
            set { this.time = value * this.length; }
        }

        internal void Start()
        {
            this.playing = true;
            this.atStart = true;
            this.run++;
        }

        internal void Stop()
        {
            this.playing = false;
            this.time = 0f;
            this.weight = 0f;
            this.fadeRate = 0f;
            this.run++;
        }

        /// <summary>
        /// Moves the weight towards target over fadeLength seconds; stopWhenFaded stops the state at 0.
        /// </summary>
        internal void FadeTo(float target, float fadeLength, bool stopWhenFaded)
        {
            this.targetWeight = target;
            this.stopWhenFaded = stopWhenFaded;
            this.fadeRate = fadeLength > 0f ? Math.Abs(target - this.weight) / fadeLength : 0f;
            if (this.fadeRate == 0f)
            {
                this.weight = target;
                if (stopWhenFaded && target == 0f)
                {
                    this.Stop();
                }
            }
        }

        /// <summary>
        /// One frame: fade, advance time, fire the events passed, stop at the end of a clip that does not
        /// loop.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (this.fadeRate > 0f)
            {
                this.weight = Mathf.MoveTowards(this.weight, this.targetWeight, this.fadeRate * deltaTime);
                if (this.weight == this.targetWeight)
                {
                    this.fadeRate = 0f;
                    if (this.stopWhenFaded && this.weight == 0f)
                    {
                        this.Stop();
                        return;
                    }
                }
            }
            int startRun = this.run;
            float length = this.length;
            float end = this.time + deltaTime * this.speed;
            if (this.wrapMode == WrapMode.Loop || this.wrapMode == WrapMode.PingPong)
            {
                // PingPong keeps time running forward too: only events and time are kept here.
                while (length > 0f && (end >= length || end < 0f))
                {
                    bool forward = end >= length;
                    if (!this.FireEvents(forward ? length : 0f, startRun))
                    {
                        return;
                    }
                    this.time = forward ? 0f : length;
                    this.atStart = true;
                    end += forward ? -length : length;
                }
                if (this.FireEvents(end, startRun))
                {
                    this.time = end;
                }
                return;
            }
            bool ended = this.speed > 0f ? end >= length - EndSlack : this.speed < 0f && end <= EndSlack;
            float stopAt = ended ? (this.speed > 0f ? length : 0f) : end;
            if (!this.FireEvents(stopAt, startRun))
            {
                return;
            }
            this.time = stopAt;
            if (ended && this.wrapMode != WrapMode.ClampForever)
            {
                this.Stop();
            }
        }

        /// <summary>
        /// Fires the clip's events between the current time (excluded, unless just started) and to
        /// (included). False if a handler stopped or restarted this state.
        /// </summary>
        private bool FireEvents(float to, int startRun)
        {
            float from = this.time;
            bool includeFrom = this.atStart;
            this.atStart = false;
            bool forward = to >= from;
            AnimationEvent[] events = this.stateClip.EventList;
            for (int k = 0; k < events.Length; k++)
            {
                AnimationEvent evt = events[forward ? k : events.Length - 1 - k];
                bool afterFrom = forward ? evt.time > from : evt.time < from;
                bool beforeTo = forward ? evt.time <= to : evt.time >= to;
                if ((afterFrom || (includeFrom && evt.time == from)) && beforeTo)
                {
                    this.owner.SendEvent(evt, this);
                    if (this.run != startRun || !this.playing)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The legacy animation component: a set of named clip states. The start program gives clips with
    /// AddClip(clip, name) and names the default one with <see cref="clip"/>.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>
        /// The default clip: played by Play() and, with playAutomatically, when the component becomes
        /// active. Added to the states (under its name) if AddClip did not add it.
        /// </summary>
        public AnimationClip clip;

        public bool playAutomatically = true;

        private readonly List<AnimationClip> clips = new List<AnimationClip>();
        private readonly List<string> clipNames = new List<string>();

        [NonSerialized]
        private List<AnimationState> states;

        [NonSerialized]
        private readonly List<KeyValuePair<string, float>> queued = new List<KeyValuePair<string, float>>();

        #region clips

        private List<AnimationState> States
        {
            get
            {
                if (this.states == null)
                {
                    this.states = new List<AnimationState>();
                }
                if (this.clip != null && !this.clips.Contains(this.clip))
                {
                    this.clips.Add(this.clip);
                    this.clipNames.Add(this.clip.name);
                }
                for (int i = this.states.Count; i < this.clips.Count; i++)
                {
                    this.states.Add(new AnimationState(this, this.clips[i], this.clipNames[i]));
                }
                return this.states;
            }
        }

        /// <summary>
        /// Adds a clip under a name; a clip already under that name is replaced.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> all = this.States;
            int index = this.clipNames.IndexOf(newName);
            AnimationState state = new AnimationState(this, clip, newName);
            if (index >= 0)
            {
                this.clips[index] = clip;
                all[index] = state;
                return;
            }
            this.clips.Add(clip);
            this.clipNames.Add(newName);
            all.Add(state);
        }

        public AnimationState this[string name]
        {
            get { return this.States.Find(state => state.name == name); }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return this.States.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return this.States.ToArray().GetEnumerator();
        }

        private AnimationState Find(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
            }
            return state;
        }

        #endregion clips

        #region playback

        public bool isPlaying
        {
            get { return this.queued.Count > 0 || this.States.Exists(state => state.playing); }
        }

        /// <summary>
        /// True while the state plays, or waits in the queue of CrossFadeQueued.
        /// </summary>
        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return (state != null && state.playing) || this.queued.Exists(entry => entry.Key == name);
        }

        public bool Play()
        {
            if (this.clip == null)
            {
                return false;
            }
            foreach (AnimationState state in this.States)
            {
                if (state.clip == this.clip)
                {
                    return this.Play(state.name);
                }
            }
            return false;
        }

        public bool Play(string animation)
        {
            return this.Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Plays at full weight, stopping the others of its layer (or all); a playing state goes on
        /// from its time.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this.Find(animation);
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in this.States)
            {
                if (other != state && other.playing && (mode == PlayMode.StopAll || other.layer == state.layer))
                {
                    other.Stop();
                }
            }
            if (!state.playing)
            {
                state.Start();
            }
            state.FadeTo(1f, 0f, false);
            return true;
        }

        /// <summary>
        /// Fades the state in and the others of its layer (or all) out, stopping them when faded.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this.Find(animation);
            if (state == null)
            {
                return;
            }
            foreach (AnimationState other in this.States)
            {
                if (other != state && other.playing && (mode == PlayMode.StopAll || other.layer == state.layer))
                {
                    other.FadeTo(0f, fadeLength, true);
                }
            }
            if (!state.playing)
            {
                state.Start();
            }
            state.FadeTo(1f, fadeLength, false);
        }

        /// <summary>
        /// Cross-fades to the state once every other state has stopped.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
        {
            AnimationState state = this.Find(animation);
            if (state == null)
            {
                return null;
            }
            if (this.queued.Count == 0 && !this.States.Exists(other => other.playing))
            {
                this.CrossFade(animation, fadeLength);
            }
            else
            {
                this.queued.Add(new KeyValuePair<string, float>(animation, fadeLength));
            }
            return state;
        }

        /// <summary>
        /// Fades the state towards a weight, leaving the others as they are.
        /// </summary>
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState state = this.Find(animation);
            if (state == null)
            {
                return;
            }
            if (!state.playing)
            {
                state.Start();
            }
            state.FadeTo(targetWeight, fadeLength, false);
        }

        /// <summary>
        /// Stops and rewinds every state, and empties the queue.
        /// </summary>
        public void Stop()
        {
            this.queued.Clear();
            foreach (AnimationState state in this.States)
            {
                state.Stop();
            }
        }

        public void Stop(string name)
        {
            this.queued.RemoveAll(entry => entry.Key == name);
            AnimationState state = this[name];
            if (state != null)
            {
                state.Stop();
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in this.States)
            {
                state.time = 0f;
            }
        }

        /// <summary>
        /// Applies the current pose. Clips have no curves here, so nothing changes.
        /// </summary>
        public void Sample()
        {
        }

        #endregion playback

        #region frame

        internal override void OnStandInActiveChanged(bool active)
        {
            if (!active)
            {
                this.Stop();
            }
            else if (this.playAutomatically && this.clip != null)
            {
                this.Play();
            }
        }

        /// <summary>
        /// One frame of every playing state, then the queue.
        /// </summary>
        internal void Step(float deltaTime)
        {
            foreach (AnimationState state in this.States.ToArray())
            {
                if (this.isDestroyed || !this.isActiveAndEnabled)
                {
                    return;
                }
                if (state.playing)
                {
                    state.Advance(deltaTime);
                }
            }
            if (this.queued.Count > 0 && !this.States.Exists(state => state.playing))
            {
                KeyValuePair<string, float> next = this.queued[0];
                this.queued.RemoveAt(0);
                this.CrossFade(next.Key, next.Value);
            }
        }

        /// <summary>
        /// Calls the event's method on the scripts of this GameObject, with the parameter its signature
        /// takes.
        /// </summary>
        internal void SendEvent(AnimationEvent evt, AnimationState state)
        {
            bool received = false;
            foreach (MonoBehaviour script in this.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = MonoBehaviour.FindMethod(script.GetType(), evt.functionName, 1);
                object argument = null;
                if (method == null || !evt.TryArgumentFor(method.GetParameters()[0].ParameterType, out argument))
                {
                    method = MonoBehaviour.FindMethod(script.GetType(), evt.functionName, 0);
                }
                if (method == null)
                {
                    continue;
                }
                received = true;
                object[] arguments = method.GetParameters().Length == 1 ? new[] { argument } : null;
                StandInPlayer.Guard(() => method.Invoke(script, arguments));
            }
            if (!received)
            {
                Debug.LogError("'" + this.name + "' AnimationEvent '" + evt.functionName + "' on animation '" + state.name + "' has no receiver! Are you missing a component?");
            }
        }

        #endregion frame
    }

    public static partial class StandInPlayer
    {
        static partial void AnimationStep()
        {
            foreach (Animation animation in LiveComponents<Animation>())
            {
                if (!animation.isDestroyed && animation.isActiveAndEnabled)
                {
                    animation.Step(Time.deltaTime);
                }
            }
        }
    }
}
