// Stand-in for the Unity engine: UnityEngine.Camera's projection. Nothing is drawn; a camera maps between
// world, viewport and screen points from its transform, field of view (or orthographic size) and its
// pixel rect, and these conversions agree with each other. Rendering members are in CameraRendering.cs.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A view of the world.
    /// </summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in StandInPlayer.LiveComponents<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The size of what the camera draws to: its target texture, else the screen.
        /// </summary>
        private Vector2 TargetSize
        {
            get
            {
                Vector2 size = this.TargetTextureSize();
                return size != Vector2.zero ? size : new Vector2(Screen.width, Screen.height);
            }
        }

        partial void TargetTextureSize(ref Vector2 size);

        private Vector2 TargetTextureSize()
        {
            Vector2 size = Vector2.zero;
            this.TargetTextureSize(ref size);
            return size;
        }

        public Rect pixelRect
        {
            get
            {
                Vector2 size = this.TargetSize;
                return new Rect(this.rect.x * size.x, this.rect.y * size.y, this.rect.width * size.x, this.rect.height * size.y);
            }
        }

        public int pixelWidth
        {
            get { return (int)this.pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)this.pixelRect.height; }
        }

        /// <summary>
        /// Read-only here, and always worked out as the pixel rect's width over its height, while
        /// Unity's Camera.aspect can also be set to a fixed ratio that overrides the one from the
        /// rect.
        /// </summary>
        public float aspect
        {
            get
            {
                Rect pixels = this.pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
        }

        private float HalfHeightAt(float depthAlongView)
        {
            return this.orthographic ? this.orthographicSize : depthAlongView * Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
            float halfHeight = this.HalfHeightAt(local.z);
            float halfWidth = halfHeight * this.aspect;
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / halfWidth * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = this.HalfHeightAt(position.z);
            float halfWidth = halfHeight * this.aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return this.transform.position + this.transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = this.WorldToViewportPoint(position);
            return this.ViewportToScreenPoint(viewport);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pixels = this.pixelRect;
            return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pixels = this.pixelRect;
            return new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z);
        }

        /// <summary>
        /// A ray from the near plane through the screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = this.ScreenToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane));
            Vector3 far = this.ScreenToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

    }
}
