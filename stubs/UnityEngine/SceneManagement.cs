// Stand-in for the Unity engine: UnityEngine.SceneManagement and AsyncOperation. A scene is the code
// that creates its objects, registered by the start program with StandInPlayer.RegisterScene; loads and
// unloads run at the start of the next frame, as Unity's do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// A scene load or unload in progress; done once it has run.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Reports only 0 before the operation runs and 1 after it, unlike Unity, whose
            // progress climbs through values in between while a scene loads.
            get { return this.isDone ? 1f : 0f; }
        }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            this.isDone = true;
            this.completed?.Invoke(this);
        }
    }

    public static partial class StandInPlayer
    {
        /// <summary>
        /// Registers a scene under its name and build index with the code that creates its objects.
        /// </summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            SceneManagement.SceneManager.Register(name, buildIndex, build);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>
    /// A handle on a loaded (or once loaded) scene.
    /// </summary>
    public struct Scene
    {
        private readonly int sceneHandle;

        internal Scene(int handle)
        {
            this.sceneHandle = handle;
        }

        public int handle
        {
            get { return this.sceneHandle; }
        }

        public string name
        {
            get { return SceneManager.DataOf(this.sceneHandle)?.name; }
        }

        public int buildIndex
        {
            get
            {
                SceneManager.SceneData data = SceneManager.DataOf(this.sceneHandle);
                return data != null ? data.buildIndex : -1;
            }
        }

        public bool isLoaded
        {
            get
            {
                SceneManager.SceneData data = SceneManager.DataOf(this.sceneHandle);
                return data != null && data.isLoaded;
            }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in StandInPlayer.LiveGameObjects())
            {
                if (go.sceneHandle == this.sceneHandle && go.transform.parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.sceneHandle == rhs.sceneHandle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.sceneHandle != rhs.sceneHandle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).sceneHandle == this.sceneHandle;
        }

        public override int GetHashCode()
        {
            return this.sceneHandle;
        }
    }

    /// <summary>
    /// Loads and unloads the registered scenes.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = 1;

        internal sealed class SceneData
        {
            internal int handle;
            internal string name;
            internal int buildIndex;
            internal bool isLoaded;
        }

        private sealed class Registration
        {
            internal string name;
            internal int buildIndex;
            internal Action build;
        }

        private sealed class Operation
        {
            internal Registration scene;
            internal LoadSceneMode mode;
            internal string unloadName;
            internal AsyncOperation result;
        }

        private static readonly List<Registration> registry = new List<Registration>();
        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static readonly List<Operation> operations = new List<Operation>();
        private static int lastHandle = DontDestroyOnLoadHandle;
        private static int activeHandle;
        private static int loadingHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        internal static void Register(string name, int buildIndex, Action build)
        {
            registry.RemoveAll(entry => entry.name == name);
            registry.Add(new Registration { name = name, buildIndex = buildIndex, build = build });
        }

        internal static SceneData DataOf(int handle)
        {
            return scenes.Find(scene => scene.handle == handle);
        }

        internal static int HandleForNewObjects()
        {
            if (loadingHandle != 0)
            {
                return loadingHandle;
            }
            if (DataOf(activeHandle) == null)
            {
                SceneData untitled = new SceneData { handle = ++lastHandle, name = "Untitled", buildIndex = -1, isLoaded = true };
                scenes.Add(untitled);
                activeHandle = untitled.handle;
            }
            return activeHandle;
        }

        internal static void ResetScenes()
        {
            scenes.RemoveAll(scene => scene.handle != DontDestroyOnLoadHandle);
            operations.Clear();
            activeHandle = 0;
            loadingHandle = 0;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeHandle);
        }

        public static Scene GetSceneByName(string name)
        {
            SceneData data = scenes.Find(scene => scene.name == name && scene.isLoaded);
            return new Scene(data != null ? data.handle : 0);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(registry.Find(entry => entry.name == sceneName), mode, sceneName);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Queue(registry.Find(entry => entry.buildIndex == sceneBuildIndex), mode, "#" + sceneBuildIndex);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(registry.Find(entry => entry.name == sceneName), mode, sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(registry.Find(entry => entry.buildIndex == sceneBuildIndex), mode, "#" + sceneBuildIndex);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Only checks that a loaded scene has this name, so the last loaded scene can be
            // queued for unloading here, which Unity does not allow.
            if (!GetSceneByName(sceneName).isLoaded)
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            Operation operation = new Operation { unloadName = sceneName, result = new AsyncOperation() };
            operations.Add(operation);
            return operation.result;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return UnloadSceneAsync(scene.name);
        }

        private static AsyncOperation Queue(Registration scene, LoadSceneMode mode, string asked)
        {
            if (scene == null)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            Operation operation = new Operation { scene = scene, mode = mode, result = new AsyncOperation() };
            operations.Add(operation);
            return operation.result;
        }

        /// <summary>
        /// Runs the loads and unloads asked for before this frame.
        /// </summary>
        internal static void ProcessOperations()
        {
            Operation[] pending = operations.ToArray();
            operations.Clear();
            foreach (Operation operation in pending)
            {
                if (operation.unloadName != null)
                {
                    SceneData data = scenes.Find(scene => scene.name == operation.unloadName && scene.isLoaded);
                    if (data != null)
                    {
                        Unload(data);
                    }
                }
                else
                {
                    Load(operation.scene, operation.mode);
                }
                operation.result.Complete();
            }
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject root in new Scene(data.handle).GetRootGameObjects())
            {
                StandInPlayer.DestroyNow(root);
            }
            data.isLoaded = false;
            if (activeHandle == data.handle)
            {
                SceneData next = scenes.Find(scene => scene.isLoaded && scene.handle != DontDestroyOnLoadHandle);
                activeHandle = next != null ? next.handle : 0;
            }
            sceneUnloaded?.Invoke(new Scene(data.handle));
            scenes.Remove(data);
        }

        private static void Load(Registration registration, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData loaded in scenes.ToArray())
                {
                    if (loaded.handle != DontDestroyOnLoadHandle)
                    {
                        Unload(loaded);
                    }
                }
            }
            SceneData data = new SceneData { handle = ++lastHandle, name = registration.name, buildIndex = registration.buildIndex };
            scenes.Add(data);
            if (mode == LoadSceneMode.Single || DataOf(activeHandle) == null)
            {
                activeHandle = data.handle;
            }
            int previousLoading = loadingHandle;
            loadingHandle = data.handle;
            try
            {
                StandInPlayer.Build(registration.build);
            }
            finally
            {
                loadingHandle = previousLoading;
            }
            data.isLoaded = true;
            // Logs a line for every load, which Unity does not do, so the log of a run holds one
            // such line per scene loaded.
            Debug.Log("Scene loaded: " + data.name);
            sceneLoaded?.Invoke(new Scene(data.handle), mode);
        }

        static SceneManager()
        {
            scenes.Add(new SceneData { handle = DontDestroyOnLoadHandle, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true });
        }
    }
}
