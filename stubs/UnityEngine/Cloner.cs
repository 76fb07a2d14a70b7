// Stand-in for the Unity engine: how Instantiate copies. A GameObject hierarchy is copied with its
// components; a script's serialized fields (public or [SerializeField]) are deep-copied as Unity's
// serializer would, the engine's own components copy their whole state, and references to objects
// inside the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        private readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        private readonly Dictionary<object, object> plainCopies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component)
            {
                sourceRoot = ((Component)original).gameObject;
            }
            if (sourceRoot == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Cloner cloner = new Cloner();
            GameObject copy;
            StandInPlayer.SuspendMessages();
            try
            {
                copy = cloner.CloneHierarchy(sourceRoot, parent != null ? parent.gameObject.sceneHandle : StandInPlayer.SceneForNewObjects());
                copy.name = sourceRoot.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(cloner.map))
                {
                    if (pair.Key is Component)
                    {
                        ((Component)pair.Value).CopyStateFrom((Component)pair.Key, cloner);
                    }
                }
                Transform transform = copy.transform;
                if (parent != null)
                {
                    Vector3 worldPosition = transform.position;
                    Quaternion worldRotation = transform.rotation;
                    transform.AttachToParent(parent);
                    copy.isPrefabAsset = parent.gameObject.isPrefabAsset;
                    if (worldPositionStays && position == null)
                    {
                        transform.rotation = worldRotation;
                        transform.position = worldPosition;
                    }
                }
                if (position != null)
                {
                    transform.rotation = rotation.Value;
                    transform.position = position.Value;
                }
                foreach (Object copied in cloner.map.Values)
                {
                    if (copied is GameObject)
                    {
                        StandInPlayer.Register((GameObject)copied);
                    }
                }
                foreach (Object copied in cloner.map.Values)
                {
                    if (copied is Component && !(copied is Transform))
                    {
                        StandInPlayer.ComponentAdded((Component)copied);
                    }
                }
            }
            finally
            {
                StandInPlayer.ResumeMessages();
            }
            return cloner.map[original];
        }

        private GameObject CloneHierarchy(GameObject source, int sceneHandle)
        {
            GameObject copy = GameObject.CreateBare(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            copy.sceneHandle = sceneHandle;
            copy.SetActiveSilently(source.activeSelf);
            this.map[source] = copy;
            foreach (Component component in source.components)
            {
                if (component.isDestroyed)
                {
                    continue;
                }
                Component componentCopy = Component.Create(component.GetType(), copy);
                copy.AttachForClone(componentCopy);
                this.map[component] = componentCopy;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.isDestroyed)
                {
                    continue;
                }
                GameObject childCopy = this.CloneHierarchy(child.gameObject, sceneHandle);
                childCopy.transform.AttachToParent(copy.transform);
            }
            return copy;
        }

        private static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        private static FieldInfo[] FieldsOf(Type type, Type stopAt)
        {
            FieldInfo[] fields;
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out fields))
                {
                    return fields;
                }
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type current = type; current != null && current != stopAt && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || field.IsLiteral)
                    {
                        continue;
                    }
                    if (IsEngineType(current) ? !field.IsInitOnly || !field.FieldType.IsValueType : IsSerialized(field))
                    {
                        list.Add(field);
                    }
                }
            }
            fields = list.ToArray();
            lock (fieldCache)
            {
                fieldCache[type] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Unity's rule for a script field: public or [SerializeField], not readonly, of a type it
        /// serializes.
        /// </summary>
        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        /// <summary>
        /// Any [Serializable] type passes the last test, so Dictionary and HashSet fields are
        /// copied here, and so are nested collections such as List&lt;List&lt;int&gt;&gt; or
        /// int[][]. Unity's serializer skips all of these, and its copy keeps the value it was
        /// given at construction. In this stub a Dictionary's entries are copied, and a HashSet is
        /// not copied at all: CopyValue hands back the original's own instance.
        /// </summary>
        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (IsEngineType(type))
            {
                return !typeof(Delegate).IsAssignableFrom(type);
            }
            return type.IsSerializable && !type.IsAbstract && !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>
        /// Copies the fields declared below stopAt from the original to the copy.
        /// </summary>
        internal void CopyFields(object original, object copy, Type stopAt)
        {
            foreach (FieldInfo field in FieldsOf(original.GetType(), stopAt))
            {
                if (field.IsInitOnly)
                {
                    object target = field.GetValue(copy);
                    this.FillCollection(field.GetValue(original), target);
                    continue;
                }
                field.SetValue(copy, this.CopyValue(field.GetValue(original)));
            }
        }

        /// <summary>
        /// A readonly collection of an engine type is refilled in place.
        /// </summary>
        private void FillCollection(object source, object target)
        {
            if (source is IDictionary && target is IDictionary)
            {
                IDictionary targetDictionary = (IDictionary)target;
                targetDictionary.Clear();
                foreach (DictionaryEntry entry in (IDictionary)source)
                {
                    targetDictionary[this.CopyValue(entry.Key)] = this.CopyValue(entry.Value);
                }
            }
            else if (source is IList && target is IList && !(target is Array))
            {
                IList targetList = (IList)target;
                targetList.Clear();
                foreach (object item in (IList)source)
                {
                    targetList.Add(this.CopyValue(item));
                }
            }
        }

        private object CopyValue(object value)
        {
            // A null list, array or plain serializable class stays null on the copy. Unity's
            // serializer instead gives such a field an empty or default-constructed value.
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (unityObject != null || value is Object)
            {
                Object mapped;
                return unityObject != null && this.map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Type || value is MemberInfo)
            {
                return value;
            }
            if (value is Delegate)
            {
                return this.CopyDelegate((Delegate)value);
            }
            object existing;
            // Through plainCopies, two fields that point at one plain object on the original point
            // at one shared copy. Unity's serializer writes such objects inline, so after Unity's
            // Instantiate those fields hold separate objects.
            if (!type.IsValueType && this.plainCopies.TryGetValue(value, out existing))
            {
                return existing;
            }
            if (value is Array)
            {
                Array array = (Array)value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                this.plainCopies[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(this.CopyValue(array.GetValue(i)), i);
                }
                return arrayCopy;
            }
            if (value is IList || value is IDictionary)
            {
                object collection = Activator.CreateInstance(type);
                this.plainCopies[value] = collection;
                this.FillCollection(value, collection);
                return collection;
            }
            if (type.IsValueType && IsEngineType(type))
            {
                return value;
            }
            if (type.IsGenericType && !IsEngineType(type) && type.Namespace != null && type.Namespace.StartsWith("System"))
            {
                return value;
            }
            object copy = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor != null)
                {
                    constructor.Invoke(copy, null);
                }
                this.plainCopies[value] = copy;
            }
            this.CopyFields(value, copy, typeof(object));
            return copy;
        }

        /// <summary>
        /// A listener bound to an object of the copied hierarchy is bound to its copy.
        /// </summary>
        private Delegate CopyDelegate(Delegate value)
        {
            Delegate result = null;
            foreach (Delegate single in value.GetInvocationList())
            {
                Delegate copy = single;
                Object target = single.Target as Object;
                Object mapped;
                if (target != null && this.map.TryGetValue(target, out mapped))
                {
                    copy = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                }
                result = Delegate.Combine(result, copy);
            }
            return result;
        }
    }
}
