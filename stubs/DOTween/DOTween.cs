// Stand-in for DOTween: DG.Tweening.DOTween, the live tweens and the hidden object whose Update plays them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps every live tween and plays those not in a sequence by Time.deltaTime each frame, from the
    /// Update of a hidden DontDestroyOnLoad object made with the first tween (and made again after a world reset).
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Register(Tween tween)
        {
            if (driver == null)
            {
                // A driver that was destroyed went with a world reset: the tweens of that world go too.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        /// <summary>
        /// One frame: a tween whose target was destroyed, or that throws, is killed, as in DOTween's safe mode.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            int frame = Time.frameCount;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || tween.sequenceParent != null || tween.createdFrame == frame)
                {
                    continue;
                }
                Object unityTarget = tween.target as Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    tween.DoKill(false);
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception exception)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + exception);
                    tween.DoKill(false);
                }
            }
            tweens.RemoveAll(tween => !tween.active);
        }

        /// <summary>
        /// Kills the live tweens of a target; returns how many.
        /// </summary>
        internal static int KillTarget(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.DoKill(complete);
                    killed++;
                }
            }
            return killed;
        }

        /// <summary>
        /// Runs a callback; an error in it is logged as a warning, as in DOTween's safe mode.
        /// </summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback != null)
            {
                Guard(() => callback());
            }
        }

        internal static void Call(TweenCallback<int> callback, int value)
        {
            if (callback != null)
            {
                Guard(() => callback(value));
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + exception);
            }
        }
    }

    /// <summary>
    /// The hidden object's script: plays the tweens every frame.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
