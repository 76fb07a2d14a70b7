// Stand-in for DOTween: DG.Tweening.Tween, Tweener, Sequence and DG.Tweening.Core.TweenerCore, on a timeline that
// the DOTween class advances every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween or sequence. One loop lasts duration seconds; position is the time played, loops included.
    /// Going to a position sets the animated values and fires the callbacks; a tween on its own is killed
    /// once complete (OnComplete, then OnKill).
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal TweenCallback<int> onWaypointChange;
        internal bool active = true;
        internal bool started;
        internal bool complete;
        internal float position;
        internal Sequence sequenceParent;

        /// <summary>
        /// The frame the tween was made in: it starts playing on the next one.
        /// </summary>
        internal readonly int createdFrame = Time.frameCount;

        internal Tween(Ease ease)
        {
            this.easeType = ease;
            DOTween.Register(this);
        }

        /// <summary>
        /// The time all loops take: infinite loops run forever on their own and once inside a sequence.
        /// </summary>
        internal float FullDuration
        {
            get
            {
                if (this.loops < 0)
                {
                    return this.sequenceParent == null ? float.PositiveInfinity : this.duration;
                }
                return this.duration * this.loops;
            }
        }

        /// <summary>
        /// Runs once, before the first render: a tweener takes its start values, a sequence locks its timeline.
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Sets the values for a progress through one loop, 0 to 1, before easing.
        /// </summary>
        internal abstract void Render(float progress);

        /// <summary>
        /// Plays on by deltaTime; on its own, a tween that completes is killed.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            this.Goto(this.position + deltaTime);
            if (this.complete && this.active)
            {
                this.DoKill(false);
            }
        }

        internal void Goto(float to)
        {
            if (!this.started)
            {
                this.started = true;
                this.Startup();
            }
            float full = this.FullDuration;
            this.position = Math.Max(0f, Math.Min(to, full));
            int loop;
            float progress;
            if (this.position >= full || this.duration <= 0f)
            {
                loop = (this.loops < 0 ? 1 : this.loops) - 1;
                progress = 1f;
            }
            else
            {
                loop = (int)(this.position / this.duration);
                progress = (this.position - loop * this.duration) / this.duration;
            }
            this.Render(this.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - progress : progress);
            if (!this.active)
            {
                return;
            }
            DOTween.Call(this.onUpdate);
            if (this.position < full)
            {
                this.complete = false;
            }
            else if (!this.complete && this.active)
            {
                this.complete = true;
                DOTween.Call(this.onComplete);
            }
        }

        /// <summary>
        /// Kills the tween; complete first sends it to its end (not with infinite loops), firing OnComplete.
        /// </summary>
        internal void DoKill(bool complete)
        {
            if (!this.active)
            {
                return;
            }
            if (complete && !float.IsPositiveInfinity(this.FullDuration))
            {
                this.Goto(this.FullDuration);
                if (!this.active)
                {
                    return;
                }
            }
            this.active = false;
            this.KillChildren();
            DOTween.Call(this.onKill);
        }

        internal virtual void KillChildren()
        {
        }
    }

    /// <summary>
    /// A tween of values: startup reads the start values, apply sets the values for an eased progress.
    /// </summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal Tweener() : base(Ease.OutQuad)
        {
        }

        internal override void Startup()
        {
            if (this.startup != null)
            {
                this.startup();
            }
        }

        internal override void Render(float progress)
        {
            this.apply(Easing.Evaluate(this.easeType, progress));
        }
    }

    /// <summary>
    /// Tweens on one timeline. Tweens can be added only before it starts (the frame after it
    /// was made); once added they play only through it, and killing it kills them.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private float renderedTime;

        /// <summary>
        /// Where the last added tween starts: Join puts the next one there.
        /// </summary>
        internal float lastStart;

        internal Sequence() : base(Ease.Linear)
        {
        }

        /// <summary>
        /// Puts a tween at a time on the timeline; a started or killed sequence, or a tween that is killed or
        /// already in a sequence, is left as it is.
        /// </summary>
        internal Sequence Add(float at, Tween tween)
        {
            if (!this.active || this.started || tween == null || !tween.active || tween.sequenceParent != null || tween == this)
            {
                return this;
            }
            tween.sequenceParent = this;
            this.children.Add(tween);
            this.starts.Add(at);
            this.lastStart = at;
            this.duration = Math.Max(this.duration, at + tween.FullDuration);
            return this;
        }

        internal override void Startup()
        {
            for (int i = 0; i < this.children.Count; i++)
            {
                this.duration = Math.Max(this.duration, this.starts[i] + this.children[i].FullDuration);
            }
        }

        /// <summary>
        /// Puts every child at its own time: in order going forward, in reverse going back, so that tweens of
        /// one value hand over to each other.
        /// </summary>
        internal override void Render(float progress)
        {
            float time = Easing.Evaluate(this.easeType, progress) * this.duration;
            bool forward = time >= this.renderedTime;
            this.renderedTime = time;
            int count = this.children.Count;
            for (int k = 0; k < count && this.active; k++)
            {
                int i = forward ? k : count - 1 - k;
                Tween child = this.children[i];
                float local = time - this.starts[i];
                if (!child.active)
                {
                    continue;
                }
                if (local < 0f)
                {
                    if (child.started && child.position > 0f)
                    {
                        child.Goto(0f);
                    }
                }
                else if (!child.complete || local < child.FullDuration)
                {
                    child.Goto(local);
                }
            }
        }

        internal override void KillChildren()
        {
            foreach (Tween child in this.children)
            {
                child.DoKill(false);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tweener with its end value and its plug-in options, the type path tweens have.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal T2 endValue;
        internal TPlugOptions plugOptions;
    }
}
