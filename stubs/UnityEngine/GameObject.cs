// Stand-in for the Unity engine: UnityEngine.GameObject. Holds its components, its activation and its
// scene; lifecycle messages go through StandInPlayer.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object in a scene: a Transform and the components added to it.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized]
        internal readonly List<Component> components = new List<Component>();

        [NonSerialized]
        internal Transform transformComponent;

        [NonSerialized]
        internal int sceneHandle;

        /// <summary>
        /// True for a prefab made by StandInPlayer.NewPrefab: it lives in no scene and gets no messages.
        /// </summary>
        [NonSerialized]
        internal bool isPrefabAsset;

        [NonSerialized]
        internal bool beingDestroyed;

        private bool activeSelfFlag = true;
        private int layerValue;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = typeof(Transform);
            foreach (Type type in components)
            {
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    transformType = type;
                }
            }
            this.transformComponent = (Transform)Component.Create(transformType, this);
            this.components.Add(this.transformComponent);
            this.sceneHandle = StandInPlayer.SceneForNewObjects();
            StandInPlayer.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    this.AddComponent(type);
                }
            }
        }

        /// <summary>
        /// A GameObject with no Transform yet, for the cloner.
        /// </summary>
        private GameObject(bool bare)
        {
        }

        internal static GameObject CreateBare(string name)
        {
            GameObject go = new GameObject(true);
            go.name = name;
            return go;
        }

        public Transform transform
        {
            get { return this.transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return this.layerValue; }
            // Any value is stored in this stub; Unity accepts only layers 0 to 31 and logs an
            // error for others.
            set { this.layerValue = value; }
        }

        public string tag
        {
            get { return this.tagValue; }
            // Any string is taken in this stub; Unity gives an error for a tag that is not defined
            // in the Tag Manager.
            set { this.tagValue = value; }
        }

        public bool isStatic { get; set; }

        public SceneManagement.Scene scene
        {
            get { return new SceneManagement.Scene(this.sceneHandle); }
        }

        public bool activeSelf
        {
            get { return this.activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (this.isDestroyed || this.beingDestroyed || !this.activeSelfFlag)
                {
                    return false;
                }
                Transform parent = this.transformComponent.parent;
                if (parent == null)
                {
                    return !this.isPrefabAsset;
                }
                return parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison in this stub; Unity logs an error when the tag is not
            // defined.
            return this.tagValue == tag;
        }

        public void SetActive(bool value)
        {
            if (this.activeSelfFlag == value)
            {
                return;
            }
            bool wasActive = this.activeInHierarchy;
            this.activeSelfFlag = value;
            if (wasActive != this.activeInHierarchy)
            {
                StandInPlayer.HierarchyActivationChanged(this);
            }
        }

        /// <summary>
        /// Sets the flag without any message, for the cloner.
        /// </summary>
        internal void SetActiveSilently(bool value)
        {
            this.activeSelfFlag = value;
        }

        internal void MoveToScene(int handle)
        {
            this.sceneHandle = handle;
            foreach (Transform child in this.transformComponent.children)
            {
                child.gameObject.MoveToScene(handle);
            }
        }

        #region components

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// This stub has no check for DisallowMultipleComponent, so a second instance of such a
        /// type is added; Unity refuses it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return this.ReplaceTransform(componentType);
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && this.GetComponent(required) == null)
                    {
                        this.AddComponent(required);
                    }
                }
            }
            Component component = Component.Create(componentType, this);
            this.components.Add(component);
            StandInPlayer.ComponentAdded(component);
            return component;
        }

        /// <summary>
        /// Adding a RectTransform replaces the Transform and keeps the hierarchy and position.
        /// </summary>
        private Component ReplaceTransform(Type transformType)
        {
            Transform old = this.transformComponent;
            if (transformType.IsInstanceOfType(old))
            {
                return old;
            }
            Transform replacement = (Transform)Component.Create(transformType, this);
            replacement.TakeHierarchyFrom(old);
            this.components[this.components.IndexOf(old)] = replacement;
            this.transformComponent = replacement;
            old.isDestroyed = true;
            return replacement;
        }

        internal void AttachForClone(Component component)
        {
            if (component is Transform)
            {
                this.transformComponent = (Transform)component;
            }
            this.components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (component is T && !component.isDestroyed)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in this.components)
            {
                if (type.IsInstanceOfType(component) && !component.isDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> results = new List<T>();
            this.GetComponents(results);
            return results.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component component in this.components)
            {
                if (component is T && !component.isDestroyed)
                {
                    results.Add((T)(object)component);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return this.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return default(T);
            }
            T own = this.GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in this.transformComponent.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> results = new List<T>();
            this.GetComponentsInChildren(includeInactive, results);
            return results.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            this.CollectInChildren(includeInactive, results);
        }

        private void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in this.components)
            {
                if (component is T && !component.isDestroyed)
                {
                    results.Add((T)(object)component);
                }
            }
            foreach (Transform child in this.transformComponent.children)
            {
                child.gameObject.CollectInChildren(includeInactive, results);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = this.transformComponent; current != null; current = current.parent)
            {
                if (current.gameObject.activeInHierarchy)
                {
                    T found = current.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> results = new List<T>();
            for (Transform current = this.transformComponent; current != null; current = current.parent)
            {
                if (includeInactive || current.gameObject.activeInHierarchy)
                {
                    results.AddRange(current.gameObject.GetComponents<T>());
                }
            }
            return results.ToArray();
        }

        #endregion components

        /// <summary>
        /// The first active object of a loaded scene with the tag, or null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just gives null in this stub, while Unity throws a UnityException
            // for it.
            foreach (GameObject go in StandInPlayer.LiveGameObjects())
            {
                if (go.tagValue == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only the exact name in this stub; Unity also treats a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in StandInPlayer.LiveGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
