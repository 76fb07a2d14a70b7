// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy and local/world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Position, rotation and scale of an object, and its place in the hierarchy.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal Transform parentTransform;

        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();

        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;
        private Vector3 eulerHint;

        /// <summary>
        /// Bumped by every change of any transform; a cached world matrix is good while it stays the same.
        /// </summary>
        private static int changeCount;

        [NonSerialized]
        private int cachedAt = -1;

        [NonSerialized]
        private int cachedInverseAt = -1;

        [NonSerialized]
        private Matrix4x4 cachedLocalToWorld;

        [NonSerialized]
        private Matrix4x4 cachedWorldToLocal;
        private Quaternion eulerHintRotation = new Quaternion(0f, 0f, 0f, 0f);

        #region hierarchy

        public Transform parent
        {
            get { return this.parentTransform; }
            set { this.SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.parentTransform != null)
                {
                    current = current.parentTransform;
                }
                return current;
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Only the direct children are searched, by exact name, and the first match is returned. A
        /// name containing '/' is not treated as a path in this stub, unlike Unity, where Find
        /// follows such a path down through the descendants.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in this.children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform current = this; current != null; current = current.parentTransform)
            {
                if (current == other)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            if (this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
                this.parentTransform.children.Insert(Math.Min(Math.Max(index, 0), this.parentTransform.children.Count), this);
            }
        }

        public void SetAsLastSibling()
        {
            this.SetSiblingIndex(int.MaxValue);
        }

        public void SetParent(Transform newParent)
        {
            this.SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == this.parentTransform)
            {
                return;
            }
            for (Transform current = newParent; current != null; current = current.parentTransform)
            {
                if (current == this)
                {
                    Debug.LogError("Cannot make a transform its own ancestor.");
                    return;
                }
            }
            Vector3 worldPosition = this.position;
            Quaternion worldRotation = this.rotation;
            Vector3 worldScale = this.lossyScale;
            bool wasActive = this.gameObject.activeInHierarchy;
            this.AttachToParent(newParent);
            if (newParent != null && newParent.gameObject.sceneHandle != this.gameObject.sceneHandle)
            {
                this.gameObject.MoveToScene(newParent.gameObject.sceneHandle);
            }
            this.gameObject.isPrefabAsset = newParent == null ? this.gameObject.isPrefabAsset : newParent.gameObject.isPrefabAsset;
            if (worldPositionStays)
            {
                this.rotation = worldRotation;
                this.position = worldPosition;
                Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
                this.localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (wasActive != this.gameObject.activeInHierarchy)
            {
                StandInPlayer.HierarchyActivationChanged(this.gameObject);
            }
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? value : value / by;
        }

        internal void AttachToParent(Transform newParent)
        {
            if (this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
            }
            this.parentTransform = newParent;
            changeCount++;
            StandInPlayer.RegistryChanged();
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        /// <summary>
        /// Takes the place of another Transform of the same object (RectTransform replacing Transform).
        /// </summary>
        internal void TakeHierarchyFrom(Transform old)
        {
            this.localPositionValue = old.localPositionValue;
            this.localRotationValue = old.localRotationValue;
            this.localScaleValue = old.localScaleValue;
            Transform oldParent = old.parentTransform;
            if (oldParent != null)
            {
                int index = oldParent.children.IndexOf(old);
                oldParent.children[index] = this;
                this.parentTransform = oldParent;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = this;
                this.children.Add(child);
            }
            old.children.Clear();
            old.parentTransform = null;
            changeCount++;
        }

        internal override void CopyStateFrom(Component original, Cloner cloner)
        {
            Transform source = (Transform)original;
            this.localPositionValue = source.localPositionValue;
            this.localRotationValue = source.localRotationValue;
            this.localScaleValue = source.localScaleValue;
            this.eulerHint = source.eulerHint;
            this.eulerHintRotation = source.eulerHintRotation;
            changeCount++;
            cloner.CopyFields(original, this, typeof(Transform));
        }

        #endregion hierarchy

        #region local

        public Vector3 localPosition
        {
            get { return this.localPositionValue; }
            set
            {
                this.localPositionValue = value;
                changeCount++;
            }
        }

        public Quaternion localRotation
        {
            get { return this.localRotationValue; }
            set
            {
                this.localRotationValue = Quaternion.Normalize(value);
                changeCount++;
            }
        }

        public Vector3 localScale
        {
            get { return this.localScaleValue; }
            set
            {
                this.localScaleValue = value;
                changeCount++;
            }
        }

        /// <summary>
        /// Reads back the angles last set while the rotation has not changed since, as Unity does.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get
            {
                if (this.eulerHintRotation.Equals(this.localRotationValue))
                {
                    return this.eulerHint;
                }
                return this.localRotationValue.eulerAngles;
            }
            set
            {
                this.localRotation = Quaternion.Euler(value);
                this.eulerHint = value;
                this.eulerHintRotation = this.localRotationValue;
            }
        }

        #endregion local

        #region world

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                if (this.cachedAt != changeCount)
                {
                    Matrix4x4 local = Matrix4x4.TRS(this.localPositionValue, this.localRotationValue, this.localScaleValue);
                    this.cachedLocalToWorld = this.parentTransform != null ? this.parentTransform.localToWorldMatrix * local : local;
                    this.cachedAt = changeCount;
                }
                return this.cachedLocalToWorld;
            }
        }

        /// <summary>
        /// The inverse of localToWorldMatrix, built level by level as Unity does, so an axis scaled to zero
        /// inverts to zero instead of making the whole matrix singular.
        /// </summary>
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                if (this.cachedInverseAt == changeCount)
                {
                    return this.cachedWorldToLocal;
                }
                Vector3 scale = this.localScaleValue;
                Vector3 inverseScale = new Vector3(scale.x == 0f ? 0f : 1f / scale.x, scale.y == 0f ? 0f : 1f / scale.y, scale.z == 0f ? 0f : 1f / scale.z);
                Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverseScale)
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(this.localRotationValue), Vector3.one)
                    * Matrix4x4.TRS(-this.localPositionValue, Quaternion.identity, Vector3.one);
                this.cachedWorldToLocal = this.parentTransform != null ? local * this.parentTransform.worldToLocalMatrix : local;
                this.cachedInverseAt = changeCount;
                return this.cachedWorldToLocal;
            }
        }

        public Vector3 position
        {
            get
            {
                return this.parentTransform != null ? this.parentTransform.localToWorldMatrix.MultiplyPoint3x4(this.localPositionValue) : this.localPositionValue;
            }
            set
            {
                this.localPosition = this.parentTransform != null ? this.parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value) : value;
            }
        }

        public Quaternion rotation
        {
            get
            {
                return this.parentTransform != null ? this.parentTransform.rotation * this.localRotationValue : this.localRotationValue;
            }
            set
            {
                this.localRotation = this.parentTransform != null ? Quaternion.Inverse(this.parentTransform.rotation) * value : value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                return this.parentTransform != null ? Vector3.Scale(this.parentTransform.lossyScale, this.localScaleValue) : this.localScaleValue;
            }
        }

        public Vector3 forward
        {
            get { return this.rotation * Vector3.forward; }
            set { this.rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return this.rotation * Vector3.right; }
            set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return this.rotation * Vector3.up; }
            set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return this.localToWorldMatrix.MultiplyPoint3x4(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return this.worldToLocalMatrix.MultiplyPoint3x4(point);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return this.rotation * direction;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.rotation = rotation;
            this.position = position;
        }

        public void Translate(Vector3 translation)
        {
            this.Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            this.position += relativeTo == Space.Self ? this.TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                this.localRotation = this.localRotationValue * turn;
            }
            else
            {
                this.rotation = turn * this.rotation;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            this.Rotate(eulers, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                this.localRotation = this.localRotationValue * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
            }
        }

        public void LookAt(Transform target)
        {
            this.LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            this.LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - this.position;
            if (direction.sqrMagnitude > 1E-12f)
            {
                this.rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        #endregion world
    }
}
