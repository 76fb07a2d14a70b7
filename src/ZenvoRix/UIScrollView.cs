/*
 * Scrolls a UI container horizontally inside a viewport. EventSystem drag begin and end events
 * start and stop a Scroller, and Update feeds it the tracked pointer's x position each frame, then
 * shifts the container's anchoredPosition by the returned delta. The Scroller is built from both
 * rects' screen-space bounds, so each delta is converted to canvas units through the
 * CanvasScaler's reference resolution and a match-axis correction. Outside the editor the pointer
 * is the touch whose fingerId matches the drag's pointerId; in the editor it is the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenvoRix
{
    public class UIScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [SerializeField]
        private RectTransform _viewport;
        [SerializeField]
        private RectTransform _container;
        [SerializeField]
        private Camera _camera;

        private Vector2 _screenRatio;

        private float _widthScalingFactor;
        private float _heightScalingFactor;

        private bool _dragging;
        private int _touchId;

        private Scroller _scroller;

        public void Start ()
        {
            _scroller = new Scroller(
                ConvertRectToBound(_viewport, _camera), 
                ConvertRectToBound(_container, _camera), 
                2000, 
                300);

            ConsiderCanvasScaler();
        }

        private void ConsiderCanvasScaler()
        {
            CanvasScaler canvasScaler = _viewport.GetComponentInParent<CanvasScaler>();
            // _screenRatio maps screen pixels to reference units on each axis; a reference width
            // of 1920 on a 960-pixel-wide screen gives 2.
            _screenRatio = new Vector2(canvasScaler.referenceResolution.x / Screen.width, canvasScaler.referenceResolution.y / Screen.height);

            float referenceRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
            float screenRatio = Screen.width / (float)Screen.height;
            // ratio compares the screen aspect with the reference aspect; a 2:1 screen against a
            // 16:9 reference gives 2 / 1.778 ≈ 1.125.
            float ratio = screenRatio / referenceRatio;

            if (Mathf.Approximately(canvasScaler.matchWidthOrHeight, 1))
            {
                //match only with width
                _widthScalingFactor = ratio;
                _heightScalingFactor = 1;
            }
            else if (Mathf.Approximately(canvasScaler.matchWidthOrHeight, 0))
            {
                //match only with height
                _widthScalingFactor = 1;
                _heightScalingFactor = 1 / ratio;
            }
            else
            {
                // Any other match value leaves both scaling factors at zero, so Update then adds
                // no movement.
                Debug.LogError("ScrollView only support canvas scaler with Scale With Screen Size option and matchWidthOrHeight set to 0 or 1.");
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;

            _touchId = eventData.pointerId;

            Vector2 touchPosition;

            // Only x reaches the Scroller, here and in Update, with y fixed at 0, which limits
            // scrolling to the horizontal axis.
            if (!Application.isEditor)
            {
                touchPosition = GetTouchPosition();
            }
            else
            {
                touchPosition = Input.mousePosition;
            }

            //the starting touch position is recorded in OnBeginDrag.
            _scroller.DoTouch(new Vector2(touchPosition.x, 0));
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            _scroller.DoUntouch();
        }

        public void OnDrag(PointerEventData eventData)
        {

        }

        public void Update()
        {
            // DoUpdate runs every frame, even when not dragging, in which case the position stays
            // zero; its delta is applied either way.
            Vector2 touchPosition = Vector2.zero;
            if (_dragging)
            {
                if (!Application.isEditor)
                {
                    touchPosition = GetTouchPosition();
                }
                else
                {
                    touchPosition = Input.mousePosition;
                }
            }
            Vector2 deltaPosition = _scroller.DoUpdate(new Vector2(touchPosition.x, 0), Time.smoothDeltaTime);

            _container.anchoredPosition = _container.anchoredPosition + new Vector2(deltaPosition.x * _screenRatio.x * _widthScalingFactor, deltaPosition.y * _screenRatio.y * _heightScalingFactor);
        }

        private Vector2 GetTouchPosition()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == _touchId)
                {
                    return touch.position;
                }
            }
            // Falls back to the mouse position when no current touch has the recorded fingerId.
            return Input.mousePosition;
        }

        //convert the rect transform corners to screen space, then use corners to compute bound
        private static Bounds ConvertRectToBound(RectTransform rectTransform, Camera camera)
        {
            Vector3[] corners = new Vector3[4];

            rectTransform.GetWorldCorners(corners);

            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = camera.WorldToScreenPoint(corners[i]);
            }

            // GetWorldCorners returns bottom-left, top-left, top-right and bottom-right in order,
            // so corners 0 and 2 are opposite, 0 to 3 is the width and 0 to 1 the height, all in
            // screen pixels.
            Vector3 center = (corners[0] + corners[2]) / 2;
            Vector3 size = new Vector3((corners[3] - corners[0]).magnitude,
                                       (corners[1] - corners[0]).magnitude,
                                       0);

            return new Bounds(center, size);
        }
    }
}
