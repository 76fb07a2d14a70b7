// Stand-in for the Unity engine: UnityEngine.Camera's rendering members. Nothing is drawn: Render clears
// the camera's rect of its target texture to the background colour, and the target texture sets the size
// the projection works in.
namespace UnityEngine
{
    public partial class Camera
    {
        /// <summary>
        /// The texture the camera renders into; null is the screen.
        /// </summary>
        public RenderTexture targetTexture;

        partial void TargetTextureSize(ref Vector2 size)
        {
            if (this.targetTexture != null)
            {
                size = new Vector2(this.targetTexture.width, this.targetTexture.height);
            }
        }

        /// <summary>
        /// Renders now: the camera's rect of the target texture becomes blank pixels of the background
        /// colour. With no target texture there is nothing to fill.
        /// </summary>
        public void Render()
        {
            if (this.targetTexture != null)
            {
                this.targetTexture.Fill(this.pixelRect, this.backgroundColor);
            }
        }
    }
}
