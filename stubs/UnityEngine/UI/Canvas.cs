// Stand-in for the Unity engine: UnityEngine.Canvas and UnityEngine.UI.CanvasScaler. Every canvas is laid out
// as a screen-space overlay, whatever its camera: a root canvas covers the screen, its rect is the screen
// divided by the scale factor, its scale is the scale factor, so the world positions of its UI are screen
// pixels (origin bottom-left).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The root of a piece of UI.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private Camera worldCameraValue;
        private int sortingOrderValue;
        private float scaleFactorValue = 1f;

        /// <summary>
        /// Kept, but not used for layout or hit tests: every canvas counts as a screen-space overlay.
        /// </summary>
        public Camera worldCamera
        {
            get { return this.worldCameraValue; }
            set { this.worldCameraValue = value; }
        }

        /// <summary>
        /// The draw order among root canvases: a higher one is drawn over and hit before a lower one.
        /// </summary>
        public int sortingOrder
        {
            get { return this.sortingOrderValue; }
            set { this.sortingOrderValue = value; }
        }

        /// <summary>
        /// Canvas units to screen pixels: the CanvasScaler's on the root canvas, else the value set here.
        /// </summary>
        public float scaleFactor
        {
            get
            {
                Canvas root = this.rootCanvas;
                CanvasScaler scaler = root.GetComponent<CanvasScaler>();
                return scaler != null && scaler.enabled ? scaler.ScaleFactorForScreen() : root.scaleFactorValue;
            }
            set
            {
                this.scaleFactorValue = value;
                this.LayoutAsRoot();
            }
        }

        public bool isRootCanvas
        {
            get { return this.ParentCanvas() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas above = this.ParentCanvas(); above != null; above = above.ParentCanvas())
                {
                    root = above;
                }
                return root;
            }
        }

        private Canvas ParentCanvas()
        {
            for (Transform current = this.transform.parent; current != null; current = current.parent)
            {
                Canvas canvas = current.GetComponent<Canvas>();
                if (canvas != null)
                {
                    return canvas;
                }
            }
            return null;
        }

        internal override void OnStandInActiveChanged(bool active)
        {
            if (active)
            {
                this.LayoutAsRoot();
            }
        }

        /// <summary>
        /// Brings every root canvas in line with the screen (its size can change between frames), then lays out
        /// the layout groups.
        /// </summary>
        internal static void LayoutRootCanvases()
        {
            foreach (Canvas canvas in StandInPlayer.LiveComponents<Canvas>())
            {
                if (canvas.isActiveAndEnabled)
                {
                    canvas.LayoutAsRoot();
                }
            }
            LayoutGroup.LayoutAll();
        }

        /// <summary>
        /// A root canvas covers the screen: centred on it, sized screen / scale factor, scaled by the scale
        /// factor. The UI under it keeps its anchored positions.
        /// </summary>
        internal void LayoutAsRoot()
        {
            RectTransform rectTransform = this.transform as RectTransform;
            if (rectTransform == null || !this.isRootCanvas)
            {
                return;
            }
            float scale = this.scaleFactor;
            Vector2 size = new Vector2(Screen.width / scale, Screen.height / scale);
            Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Vector2 half = new Vector2(0.5f, 0.5f);
            if (rectTransform.sizeDelta == size && rectTransform.localScale == new Vector3(scale, scale, scale) && rectTransform.position == centre
                && rectTransform.pivot == half && rectTransform.anchorMin == Vector2.zero && rectTransform.anchorMax == Vector2.zero
                && rectTransform.rotation == Quaternion.identity)
            {
                return;
            }
            rectTransform.ChangeLayout(() =>
            {
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.zero;
                rectTransform.pivot = half;
                rectTransform.sizeDelta = size;
                rectTransform.localScale = new Vector3(scale, scale, scale);
            });
            rectTransform.rotation = Quaternion.identity;
            rectTransform.position = centre;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Scales a root canvas with the screen size (the mode the game's canvases use): the canvas keeps the
    /// reference resolution's size, matched to the screen's width, height or between them.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        private Vector2 referenceResolutionValue = new Vector2(800f, 600f);
        private float matchWidthOrHeightValue;

        public Vector2 referenceResolution
        {
            get { return this.referenceResolutionValue; }
            set
            {
                this.referenceResolutionValue = value;
                this.Relayout();
            }
        }

        /// <summary>
        /// 0 matches the width, 1 the height; between them the scale is lerped in log space.
        /// </summary>
        public float matchWidthOrHeight
        {
            get { return this.matchWidthOrHeightValue; }
            set
            {
                this.matchWidthOrHeightValue = value;
                this.Relayout();
            }
        }

        /// <summary>
        /// Unity's scale-with-screen-size formula: 2 to the power of the lerp between log2(screen width /
        /// reference width) and log2(screen height / reference height).
        /// </summary>
        internal float ScaleFactorForScreen()
        {
            float referenceWidth = this.referenceResolutionValue.x > 0f ? this.referenceResolutionValue.x : 1f;
            float referenceHeight = this.referenceResolutionValue.y > 0f ? this.referenceResolutionValue.y : 1f;
            float logWidth = Mathf.Log(Screen.width / referenceWidth, 2f);
            float logHeight = Mathf.Log(Screen.height / referenceHeight, 2f);
            return Mathf.Pow(2f, Mathf.LerpUnclamped(logWidth, logHeight, this.matchWidthOrHeightValue));
        }

        private void Relayout()
        {
            Canvas canvas = this.GetComponent<Canvas>();
            if (canvas != null && canvas.isActiveAndEnabled)
            {
                canvas.LayoutAsRoot();
            }
        }

        private void OnEnable()
        {
            this.Relayout();
        }

        private void OnDisable()
        {
            this.Relayout();
        }
    }
}
