// Stand-in for the Unity engine: UnityEngine.MonoBehaviour with coroutines and Invoke, and the yield
// instructions. Message methods (Awake, Update, ...) are found by reflection, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every game script.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool started;

        [NonSerialized]
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        [NonSerialized]
        private Dictionary<string, Action> messageCache;

        /// <summary>
        /// The message method of this script with that name and no parameters, or null.
        /// </summary>
        internal Action Message(string methodName)
        {
            if (this.messageCache == null)
            {
                this.messageCache = new Dictionary<string, Action>();
            }
            Action action;
            if (!this.messageCache.TryGetValue(methodName, out action))
            {
                MethodInfo method = FindMethod(this.GetType(), methodName, 0);
                if (method != null && method.ReturnType == typeof(void))
                {
                    action = (Action)method.CreateDelegate(typeof(Action), this);
                }
                else if (method != null)
                {
                    Func<IEnumerator> routine = (Func<IEnumerator>)method.CreateDelegate(typeof(Func<IEnumerator>), this);
                    action = () => this.StartCoroutine(routine());
                }
                this.messageCache[methodName] = action;
            }
            return action;
        }

        /// <summary>
        /// Sends a message with one argument (OnTriggerEnter(Collider), ...), if the script has it.
        /// </summary>
        internal bool SendStandInMessage(string methodName, object argument)
        {
            MethodInfo method = FindMethod(this.GetType(), methodName, 1);
            if (method == null)
            {
                method = FindMethod(this.GetType(), methodName, 0);
                if (method == null)
                {
                    return false;
                }
                StandInPlayer.Guard(() => method.Invoke(this, null));
                return true;
            }
            if (argument != null && !method.GetParameters()[0].ParameterType.IsInstanceOfType(argument))
            {
                return false;
            }
            StandInPlayer.Guard(() => method.Invoke(this, new[] { argument }));
            return true;
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, methodName, parameterCount), out found))
            {
                return found;
            }
            for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[(type, methodName, parameterCount)] = found;
            return found;
        }

        #region coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!this.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            this.coroutines.Add(coroutine);
            StandInPlayer.AddCoroutine(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in this.coroutines.ToArray())
            {
                if (coroutine.root == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in this.coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }

        #endregion coroutines

        #region invoke

        public void Invoke(string methodName, float time)
        {
            StandInPlayer.AddInvoke(this, methodName, time, -1f);
        }

        public void CancelInvoke(string methodName)
        {
            StandInPlayer.CancelInvokes(this, methodName);
        }

        public void CancelInvoke()
        {
            StandInPlayer.CancelInvokes(this, null);
        }

        #endregion invoke
    }

    /// <summary>
    /// Base of what a coroutine can wait on.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits the given seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Waits until the frame's end.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Waits until after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// A wait that asks keepWaiting each frame; a coroutine runs it as a nested routine.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return this.keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators (nested routines run inside their parent) and what
    /// the innermost one waits on.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private float waitUntil;
        private int yieldedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            this.stack.Push(root);
        }

        internal bool IsFinished { get; private set; }

        internal void Stop()
        {
            this.IsFinished = true;
            this.owner.coroutines.Remove(this);
        }

        /// <summary>
        /// Whether the coroutine waits for the given phase: "update", "fixed" or "end".
        /// </summary>
        internal bool IsReady(string phase)
        {
            if (this.IsFinished)
            {
                return false;
            }
            object wait = this.waitingOn;
            if (wait is WaitForFixedUpdate)
            {
                return phase == "fixed";
            }
            if (wait is WaitForEndOfFrame)
            {
                return phase == "end";
            }
            if (phase != "update" || Time.frameCount <= this.yieldedFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= this.waitUntil - 0.0001f;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).IsFinished;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            return true;
        }

        /// <summary>
        /// Runs the routine to its next wait or its end.
        /// </summary>
        internal void Advance()
        {
            while (!this.IsFinished)
            {
                IEnumerator top = this.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    this.Stop();
                    return;
                }
                if (!moved)
                {
                    this.stack.Pop();
                    if (this.stack.Count == 0)
                    {
                        this.Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    this.stack.Push((IEnumerator)current);
                    continue;
                }
                this.waitingOn = current;
                this.yieldedFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    this.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
        }
    }
}
