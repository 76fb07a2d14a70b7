// Stand-in for the Unity engine: UnityEngine.Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject ownerObject;

        internal static Component Create(Type type, GameObject owner)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.ownerObject = owner;
            return component;
        }

        public GameObject gameObject
        {
            get { return this.ownerObject; }
        }

        public Transform transform
        {
            get { return this.ownerObject.transform; }
        }

        public override string name
        {
            get { return this.ownerObject != null ? this.ownerObject.name : base.name; }
            set { this.ownerObject.name = value; }
        }

        public string tag
        {
            get { return this.ownerObject.tag; }
            set { this.ownerObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return this.ownerObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return this.ownerObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return this.ownerObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return this.ownerObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            this.ownerObject.GetComponents(results);
        }

        public T GetComponentInChildren<T>()
        {
            return this.ownerObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return this.ownerObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.ownerObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return this.ownerObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            this.ownerObject.GetComponentsInChildren(includeInactive, results);
        }

        public T GetComponentInParent<T>()
        {
            return this.ownerObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return this.ownerObject.GetComponentsInParent<T>(includeInactive);
        }

        /// <summary>
        /// Copies this component's state from the original it was cloned from.
        /// </summary>
        internal virtual void CopyStateFrom(Component original, Cloner cloner)
        {
            cloner.CopyFields(original, this, typeof(Component));
        }

        /// <summary>
        /// Called by the player when the object's active-and-enabled state changes (built-in components).
        /// </summary>
        internal virtual void OnStandInActiveChanged(bool active)
        {
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        [NonSerialized]
        internal bool awoken;

        [NonSerialized]
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return this.enabledFlag; }
            set
            {
                if (this.enabledFlag == value)
                {
                    return;
                }
                this.enabledFlag = value;
                StandInPlayer.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.onEnableCalled; }
        }
    }
}
