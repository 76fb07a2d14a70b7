// Stand-in for the Unity engine: UnityEngine.Object. Destroyed objects compare equal to null as in Unity;
// Instantiate deep-copies a hierarchy (see Cloner.cs), Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: name, identity and the destroyed-equals-null rule.
    /// </summary>
    public class Object
    {
        private static int lastInstanceId;

        [NonSerialized]
        private int instanceId = ++lastInstanceId;

        [NonSerialized]
        internal bool isDestroyed;

        [NonSerialized]
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public int GetInstanceID()
        {
            return this.instanceId;
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (other != null && otherObject == null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return this.instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        #region instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>
        /// Copy of an object that is neither a GameObject nor a component (a material, a clip, ...).
        /// </summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)this.MemberwiseClone();
            copy.instanceId = ++lastInstanceId;
            return copy;
        }

        #endregion instantiate

        #region destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            StandInPlayer.QueueDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            StandInPlayer.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // This stub ignores allowDestroyingAssets and destroys every object as
            // DestroyImmediate(obj) does, while Unity refuses to destroy an asset unless the flag
            // is true.
            DestroyImmediate(obj);
        }

        /// <summary>
        /// Moves the object's root to the scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
        }

        #endregion destroy
    }
}
