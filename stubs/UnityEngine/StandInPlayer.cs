// Stand-in for the Unity engine: the player loop. Not part of Unity's API: the start program and the tests
// drive frames through it. One frame runs Unity's phases in Unity's order: scene loads, Start, FixedUpdate,
// physics, Update, Invoke, coroutines, navigation, animation, particles, LateUpdate, OnGUI, end of frame,
// then Destroy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own entry: runs frames of game time at a fixed step, and holds what lives in them.
    /// </summary>
    public static partial class StandInPlayer
    {
        /// <summary>
        /// Game time per frame: 1/60 s.
        /// </summary>
        public const float FrameStep = 1f / 60f;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Behaviour> pendingRefresh = new List<Behaviour>();
        private static int suspendDepth;
        private static int registryVersion;
        private static readonly Dictionary<Type, object> liveCache = new Dictionary<Type, object>();
        private static string persistentDataPath;

        /// <summary>
        /// The folder behind Application.persistentDataPath: STANDIN_PERSISTENT_DATA_PATH, else a temporary folder.
        /// </summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    // Unity builds persistentDataPath from the platform and the project's company
                    // and product names; here it comes from this environment variable, or else
                    // from a per-process folder under the temporary directory.
                    string fromEnvironment = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT_DATA_PATH");
                    persistentDataPath = string.IsNullOrEmpty(fromEnvironment) ? Path.Combine(Path.GetTempPath(), "standin-data-" + Environment.ProcessId) : fromEnvironment;
                }
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
            }
        }

        /// <summary>
        /// The device's language behind Application.systemLanguage: English unless the start program sets another.
        /// </summary>
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Set by Application.Quit: frames stop running.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        #region frames

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / FrameStep));
        }

        /// <summary>
        /// One frame.
        /// </summary>
        public static void Step()
        {
            if (QuitRequested)
            {
                return;
            }
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameStep;
            SceneManagement.SceneManager.ProcessOperations();
            InputFrameBegin();
            RunStarts();
            // Each frame gets exactly one FixedUpdate and one physics step, with fixedTime set
            // equal to time, whereas Unity runs FixedUpdate zero or more times per frame in steps
            // of Time.fixedDeltaTime.
            Time.fixedTime = Time.time;
            SendToAll("FixedUpdate");
            PhysicsStep();
            RunCoroutines("fixed");
            RunStarts();
            SendToAll("Update");
            RunInvokes();
            RunCoroutines("update");
            NavigationStep();
            AnimationStep();
            ParticleStep();
            SendToAll("LateUpdate");
            GuiFrame();
            RunCoroutines("end");
            ProcessDestroyQueue();
            Compact();
            InputFrameEnd();
        }

        /// <summary>
        /// Runs the code with Awake and OnEnable held back until it ends, as Unity does while it loads a
        /// scene: fields can be set before the scripts wake.
        /// </summary>
        public static void Build(Action build)
        {
            SuspendMessages();
            try
            {
                build();
            }
            finally
            {
                ResumeMessages();
            }
        }

        /// <summary>
        /// A prefab asset: in no scene, never woken; Instantiate copies it into the scene.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefabAsset = true;
            prefab.MoveToScene(0);
            return prefab;
        }

        /// <summary>
        /// Destroys every object and scene and sets time back to zero, for a test to begin afresh.
        /// </summary>
        public static void ResetWorld()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            gameObjects.Clear();
            components.Clear();
            registryVersion++;
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            pendingRefresh.Clear();
            suspendDepth = 0;
            SceneManagement.SceneManager.ResetScenes();
            Time.frameCount = 0;
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Time.fixedTime = 0f;
            Time.timeScale = 1f;
            QuitRequested = false;
            Random.InitState(0);
            StandInInput.Reset();
            ResetPhysics();
            ResetRendering();
            ResetUi();
        }

        // Hooks that the stand-in's subsystems fill in, each in its own file.
        static partial void InputFrameBegin();
        static partial void PhysicsStep();
        static partial void NavigationStep();
        static partial void AnimationStep();
        static partial void ParticleStep();
        static partial void GuiFrame();
        static partial void InputFrameEnd();
        static partial void ResetPhysics();
        static partial void ResetRendering();
        static partial void ResetUi();

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.onEnableCalled && !behaviour.isDestroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void SendToAll(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.onEnableCalled && !behaviour.isDestroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Action action = behaviour.Message(message);
            if (action != null)
            {
                Guard(action);
            }
        }

        /// <summary>
        /// Runs script code as Unity does: an exception is logged and the frame goes on.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        #endregion frames

        #region objects

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        /// <summary>
        /// The objects of the loaded scenes, prefab assets left out.
        /// </summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.isDestroyed && !go.transform.root.gameObject.isPrefabAsset)
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Every object of the loaded scenes (the DontDestroyOnLoad one too), in creation order.
        /// </summary>
        public static List<GameObject> SceneObjects()
        {
            return new List<GameObject>(LiveGameObjects());
        }

        /// <summary>
        /// The live components of a type in the loaded scenes, active or not.
        /// </summary>
        internal static List<T> LiveComponents<T>() where T : class
        {
            object cached;
            if (!liveCache.TryGetValue(typeof(T), out cached) || ((KeyValuePair<int, List<T>>)cached).Key != registryVersion)
            {
                List<T> found = new List<T>();
                foreach (Component component in components)
                {
                    T typed = component as T;
                    if (typed != null && !component.isDestroyed && !component.gameObject.transform.root.gameObject.isPrefabAsset)
                    {
                        found.Add(typed);
                    }
                }
                cached = new KeyValuePair<int, List<T>>(registryVersion, found);
                liveCache[typeof(T)] = cached;
            }
            return new List<T>(((KeyValuePair<int, List<T>>)cached).Value);
        }

        /// <summary>
        /// Components were added, destroyed or moved between a scene and a prefab: the lists of live
        /// components are made afresh.
        /// </summary>
        internal static void RegistryChanged()
        {
            registryVersion++;
        }

        internal static int SceneForNewObjects()
        {
            return SceneManagement.SceneManager.HandleForNewObjects();
        }

        internal static void ComponentAdded(Component component)
        {
            components.Add(component);
            registryVersion++;
            if (component is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)component);
            }
            if (component is Behaviour)
            {
                Refresh((Behaviour)component);
            }
        }

        internal static void SuspendMessages()
        {
            suspendDepth++;
        }

        internal static void ResumeMessages()
        {
            suspendDepth--;
            if (suspendDepth > 0)
            {
                return;
            }
            while (pendingRefresh.Count > 0)
            {
                Behaviour[] pending = pendingRefresh.ToArray();
                pendingRefresh.Clear();
                foreach (Behaviour behaviour in pending)
                {
                    Refresh(behaviour);
                }
            }
        }

        /// <summary>
        /// Brings a behaviour's messages in line with its state: Awake once its object is active,
        /// OnEnable/OnDisable as it becomes active and enabled or stops being so.
        /// </summary>
        internal static void Refresh(Behaviour behaviour)
        {
            if (suspendDepth > 0)
            {
                pendingRefresh.Add(behaviour);
                return;
            }
            if (behaviour.isDestroyed || behaviour.gameObject == null)
            {
                return;
            }
            MonoBehaviour script = behaviour as MonoBehaviour;
            if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                if (script != null)
                {
                    Send(script, "Awake");
                }
            }
            bool shouldBeEnabled = behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.isDestroyed;
            if (shouldBeEnabled && !behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = true;
                if (script != null)
                {
                    Send(script, "OnEnable");
                }
                else
                {
                    behaviour.OnStandInActiveChanged(true);
                }
            }
            else if (!shouldBeEnabled && behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                if (script != null)
                {
                    Send(script, "OnDisable");
                }
                else
                {
                    behaviour.OnStandInActiveChanged(false);
                }
            }
        }

        /// <summary>
        /// An object's activeInHierarchy changed: its behaviours and its children's follow; coroutines stop
        /// on objects that went inactive.
        /// </summary>
        internal static void HierarchyActivationChanged(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is Behaviour)
                {
                    Refresh((Behaviour)component);
                }
                if (component is MonoBehaviour && !go.activeInHierarchy)
                {
                    ((MonoBehaviour)component).StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    HierarchyActivationChanged(child.gameObject);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 0.0001f)
                {
                    destroyQueue.Remove(entry);
                    if (entry.Key)
                    {
                        DestroyNow(entry.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void MarkBeingDestroyed(GameObject go)
        {
            go.beingDestroyed = true;
            foreach (Transform child in go.transform.children)
            {
                MarkBeingDestroyed(child.gameObject);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed)
            {
                return;
            }
            bool wasActive = !go.beingDestroyed && go.activeInHierarchy;
            MarkBeingDestroyed(go);
            if (wasActive)
            {
                HierarchyActivationChanged(go);
            }
            FinishDestroy(go);
            if (go.transform.parent != null)
            {
                go.transform.AttachToParent(null);
            }
        }

        private static void FinishDestroy(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (!(component is Transform))
                {
                    DestroyComponent(component);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                FinishDestroy(child.gameObject);
            }
            go.transform.isDestroyed = true;
            go.isDestroyed = true;
            registryVersion++;
        }

        private static void DestroyComponent(Component component)
        {
            if (component.isDestroyed)
            {
                return;
            }
            Behaviour behaviour = component as Behaviour;
            MonoBehaviour script = component as MonoBehaviour;
            if (behaviour != null && behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                if (script != null)
                {
                    Send(script, "OnDisable");
                }
                else
                {
                    behaviour.OnStandInActiveChanged(false);
                }
            }
            if (script != null)
            {
                script.StopAllCoroutines();
                CancelInvokes(script, null);
                if (script.awoken)
                {
                    Send(script, "OnDestroy");
                }
            }
            component.isDestroyed = true;
            component.gameObject.components.Remove(component);
            registryVersion++;
        }

        private static void Compact()
        {
            gameObjects.RemoveAll(go => go.isDestroyed);
            components.RemoveAll(component => component.isDestroyed);
            behaviours.RemoveAll(behaviour => behaviour.isDestroyed);
            coroutines.RemoveAll(coroutine => coroutine.IsFinished);
        }

        #endregion objects

        #region coroutines and invoke

        internal static void AddCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
        }

        private static void RunCoroutines(string phase)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.isDestroyed)
                {
                    coroutine.Stop();
                }
                else if (coroutine.IsReady(phase))
                {
                    coroutine.Advance();
                }
            }
        }

        private sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float dueTime;
            internal float repeatRate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, dueTime = Time.time + delay, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(entry => entry.owner == owner && (methodName == null || entry.methodName == methodName));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.owner.isDestroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.dueTime > Time.time + 0.0001f || !invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.repeatRate > 0f)
                {
                    entry.dueTime += entry.repeatRate;
                }
                else
                {
                    invokes.Remove(entry);
                }
                MethodInfo method = MonoBehaviour.FindMethod(entry.owner.GetType(), entry.methodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.methodName + " couldn't be called.");
                    continue;
                }
                Guard(() => method.Invoke(entry.owner, null));
            }
        }

        #endregion coroutines and invoke
    }
}
