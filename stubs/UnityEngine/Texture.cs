// Stand-in for the Unity engine: UnityEngine.Texture, Texture2D, RenderTexture, Sprite, ImageConversion
// and the texture enums. Pixels live in memory as Color32, row 0 at the bottom as in Unity; a camera's
// Render fills its target texture, ReadPixels copies from RenderTexture.active, and PNG files are written
// and read for real (Png.cs).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    /// <summary>
    /// An image of width x height pixels.
    /// </summary>
    public partial class Texture
    {
        internal int pixelWidth;
        internal int pixelHeight;

        /// <summary>
        /// The pixels, row by row from the bottom; null until there are any.
        /// </summary>
        internal Color32[] pixels;

        public int width
        {
            get { return this.pixelWidth; }
        }

        public int height
        {
            get { return this.pixelHeight; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;

        internal override Object CloneAsset()
        {
            Texture copy = (Texture)base.CloneAsset();
            copy.pixels = this.pixels != null ? (Color32[])this.pixels.Clone() : null;
            return copy;
        }
    }

    /// <summary>
    /// A texture whose pixels the code reads and writes.
    /// </summary>
    public partial class Texture2D
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.format = textureFormat;
            this.Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        internal bool HasAlpha
        {
            get { return this.format != TextureFormat.RGB24; }
        }

        private void Resize(int width, int height)
        {
            this.pixelWidth = width;
            this.pixelHeight = height;
            this.pixels = new Color32[width * height];
        }

        /// <summary>
        /// Copies the source rect of the active render texture (or of a blank screen) to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sourceWidth = from != null ? from.width : Screen.width;
            int sourceHeight = from != null ? from.height : Screen.height;
            Color32[] sourcePixels = from != null ? from.pixels : null;
            int x0 = (int)source.x;
            int y0 = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = x0 + x;
                    int sy = y0 + y;
                    int dx = destX + x;
                    int dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= sourceWidth || sy >= sourceHeight || dx < 0 || dy < 0 || dx >= this.pixelWidth || dy >= this.pixelHeight)
                    {
                        continue;
                    }
                    Color32 pixel = sourcePixels != null ? sourcePixels[sy * sourceWidth + sx] : new Color32(0, 0, 0, 255);
                    if (!this.HasAlpha)
                    {
                        pixel.a = 255;
                    }
                    this.pixels[dy * this.pixelWidth + dx] = pixel;
                }
            }
        }

        /// <summary>
        /// Uploads the pixels to the GPU: nothing to do here.
        /// </summary>
        public void Apply()
        {
        }

        internal void SetImage(int width, int height, Color32[] image)
        {
            this.format = TextureFormat.ARGB32;
            this.pixelWidth = width;
            this.pixelHeight = height;
            this.pixels = image;
        }
    }

    /// <summary>
    /// A texture a camera renders into.
    /// </summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.pixelWidth = width;
            this.pixelHeight = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>
        /// The render texture ReadPixels reads from; null is the screen.
        /// </summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;

        /// <summary>
        /// Frees the pixels; the next render makes them again.
        /// </summary>
        public void Release()
        {
            this.pixels = null;
        }

        /// <summary>
        /// Fills the rect with a colour, making the pixels if they are not there.
        /// </summary>
        internal void Fill(Rect rect, Color32 colour)
        {
            if (this.pixels == null)
            {
                this.pixels = new Color32[this.pixelWidth * this.pixelHeight];
            }
            int xEnd = Math.Min(this.pixelWidth, (int)rect.xMax);
            int yEnd = Math.Min(this.pixelHeight, (int)rect.yMax);
            for (int y = Math.Max(0, (int)rect.yMin); y < yEnd; y++)
            {
                for (int x = Math.Max(0, (int)rect.xMin); x < xEnd; x++)
                {
                    this.pixels[y * this.pixelWidth + x] = colour;
                }
            }
        }
    }

    /// <summary>
    /// A rect of a texture shown as a 2D image.
    /// </summary>
    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot in pixels from the rect's corner.
        /// </summary>
        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// A sprite of the rect of the texture, pivot given as a fraction of the rect; null (with an error)
        /// if the rect leaves the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                Debug.LogError("Could not create sprite: texture is null.");
                return null;
            }
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    /// <summary>
    /// PNG writing and reading of textures.
    /// </summary>
    public static class ImageConversion
    {
        /// <summary>
        /// The texture as a PNG file: RGBA, or RGB for a format without alpha.
        /// </summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            return Png.Encode(tex.width, tex.height, tex.pixels, tex.HasAlpha);
        }

        /// <summary>
        /// Replaces the texture's size and pixels with a PNG file's (format becomes ARGB32); false, and the
        /// texture unchanged, if the data is not a PNG this reader takes.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            int width;
            int height;
            Color32[] image = Png.Decode(data, out width, out height);
            if (image == null)
            {
                return false;
            }
            tex.SetImage(width, height, image);
            return true;
        }
    }
}
