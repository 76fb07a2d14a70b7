// Stand-in for the Unity engine: UnityEngine.Material, Shader and MaterialPropertyBlock. Nothing is drawn:
// a material is a named store of shader properties (colours, floats, vectors, textures) that reads back
// what was set; a property never set reads as zero.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader, known by name. Every name is found: no shader is compiled here.
    /// </summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }

    /// <summary>
    /// A shader with its property values.
    /// </summary>
    public partial class Material
    {
        private const string MainTexture = "_MainTex";
        private const string MainTextureScaleOffset = "_MainTex_ST";

        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>
        /// A copy of another material: its shader, name and property values.
        /// </summary>
        public Material(Material source)
        {
            this.shader = source.shader;
            this.name = source.name;
            this.properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return this.GetColor("_Color"); }
            set { this.SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return this.GetTexture(MainTexture); }
            set { this.SetTexture(MainTexture, value); }
        }

        /// <summary>
        /// The offset part (z, w) of the main texture's scale-and-offset vector.
        /// </summary>
        public Vector2 mainTextureOffset
        {
            get
            {
                Vector4 scaleOffset = this.ScaleOffset();
                return new Vector2(scaleOffset.z, scaleOffset.w);
            }
            set
            {
                Vector4 scaleOffset = this.ScaleOffset();
                this.SetVector(MainTextureScaleOffset, new Vector4(scaleOffset.x, scaleOffset.y, value.x, value.y));
            }
        }

        private Vector4 ScaleOffset()
        {
            object value;
            return this.properties.TryGetValue(MainTextureScaleOffset, out value) ? (Vector4)value : new Vector4(1f, 1f, 0f, 0f);
        }

        private T Get<T>(string name)
        {
            object value;
            return this.properties.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetColor(string name, Color value)
        {
            this.properties[name] = value;
        }

        public Color GetColor(string name)
        {
            return this.Get<Color>(name);
        }

        public void SetFloat(string name, float value)
        {
            this.properties[name] = value;
        }

        public float GetFloat(string name)
        {
            return this.Get<float>(name);
        }

        public void SetVector(string name, Vector4 value)
        {
            this.properties[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            this.properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return this.Get<Texture>(name);
        }

        /// <summary>
        /// Instantiate gives a material with its own property store.
        /// </summary>
        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.properties = new Dictionary<string, object>(this.properties);
            return copy;
        }
    }

    /// <summary>
    /// Property values a renderer applies over its material without changing it.
    /// </summary>
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string name, Color value)
        {
            this.properties[name] = value;
        }

        public Color GetColor(string name)
        {
            object value;
            return this.properties.TryGetValue(name, out value) ? (Color)value : default(Color);
        }

        internal void CopyFrom(MaterialPropertyBlock source)
        {
            this.properties.Clear();
            if (source != null)
            {
                foreach (KeyValuePair<string, object> pair in source.properties)
                {
                    this.properties[pair.Key] = pair.Value;
                }
            }
        }
    }
}
