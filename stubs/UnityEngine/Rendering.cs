// Stand-in for the Unity engine: UnityEngine.Renderer, MeshRenderer, SpriteRenderer, MeshFilter and
// SortingLayer. Nothing is drawn: a renderer holds its material (a per-renderer copy made on first read
// of material, as in Unity), its property block and its sorting settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What draws an object.
    /// </summary>
    public class Renderer : Component
    {
        private bool enabledFlag = true;
        private Material sharedMaterialValue;

        public int sortingLayerID;
        public int sortingOrder;

        /// <summary>
        /// The copy this renderer made of its shared material on first read of material.
        /// </summary>
        [NonSerialized]
        private Material instance;

        [NonSerialized]
        private MaterialPropertyBlock propertyBlock;

        public bool enabled
        {
            get { return this.enabledFlag; }
            set { this.enabledFlag = value; }
        }

        public Material sharedMaterial
        {
            get { return this.sharedMaterialValue; }
            set { this.sharedMaterialValue = value; }
        }

        /// <summary>
        /// This renderer's own material: the first read copies the shared material (named "... (Instance)")
        /// and uses the copy from then on.
        /// </summary>
        public Material material
        {
            get
            {
                if (this.sharedMaterialValue != null && this.sharedMaterialValue != this.instance)
                {
                    this.instance = new Material(this.sharedMaterialValue);
                    this.instance.name = this.sharedMaterialValue.name + " (Instance)";
                    this.sharedMaterialValue = this.instance;
                }
                return this.sharedMaterialValue;
            }
            set
            {
                this.sharedMaterialValue = value;
            }
        }

        /// <summary>
        /// Keeps a copy of the block's values (null clears them).
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                this.propertyBlock = null;
                return;
            }
            this.propertyBlock = new MaterialPropertyBlock();
            this.propertyBlock.CopyFrom(properties);
        }

    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// Holds the mesh a MeshRenderer draws (no mesh data is used here).
    /// </summary>
    public class MeshFilter : Component
    {
    }

    /// <summary>
    /// The project's sorting layers: "Default" (id 0, value 0) and those the start program adds with
    /// StandInPlayer.AddSortingLayer, whose values follow in order.
    /// </summary>
    public struct SortingLayer
    {
        private static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// A layer's unique id: a fixed hash of its name, 0 for "Default".
        /// </summary>
        internal static int IdOf(string name)
        {
            if (name == "Default")
            {
                return 0;
            }
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)(hash | 1);
        }

        /// <summary>
        /// The layer's place in the sorting order; 0 for an unknown id.
        /// </summary>
        public static int GetLayerValueFromID(int id)
        {
            int index = names.FindIndex(name => IdOf(name) == id);
            return index < 0 ? 0 : index;
        }

        internal static int Add(string name)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            return IdOf(name);
        }
    }

    public static partial class StandInPlayer
    {
        /// <summary>
        /// Adds a sorting layer after the others (as in the project's settings); returns its id.
        /// </summary>
        public static int AddSortingLayer(string name)
        {
            return SortingLayer.Add(name);
        }
    }
}
