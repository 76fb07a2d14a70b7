// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem with the work of Unity's touch input
// module. Each frame the current event system turns the frame's touches into pointer enter/exit, down, up,
// click and begin-drag/drag/end-drag events on the topmost raycast-target Graphic under each finger,
// delivered to the first object from the hit upward that handles them.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends the touches to the UI.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Pixels a finger moves from where it pressed before a drag begins (Unity's default).
        /// </summary>
        private const float DragThreshold = 10f;

        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        [NonSerialized]
        private readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();

        /// <summary>
        /// The most recently enabled event system that is still enabled, or null.
        /// </summary>
        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }

        public bool IsPointerOverGameObject()
        {
            return this.IsPointerOverGameObject(-1);
        }

        /// <summary>
        /// True while that finger (-1: the mouse, that is the first touch) is over a raycast-target Graphic
        /// of an active canvas.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == pointerId || pointerId == -1)
                {
                    return StandInUi.Raycast(touch.position) != null;
                }
            }
            return false;
        }

        internal static void ResetAll()
        {
            enabledSystems.Clear();
        }

        private void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        private void OnDisable()
        {
            enabledSystems.Remove(this);
            this.pointers.Clear();
        }

        private void Update()
        {
            if (current != this)
            {
                return;
            }
            Canvas.LayoutRootCanvases();
            HashSet<int> present = new HashSet<int>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                present.Add(touch.fingerId);
                this.ProcessTouch(touch);
            }
            foreach (int pointerId in new List<int>(this.pointers.Keys))
            {
                if (!present.Contains(pointerId))
                {
                    this.pointers.Remove(pointerId);
                }
            }
        }

        #region touches

        private void ProcessTouch(Touch touch)
        {
            PointerEventData data;
            bool created = !this.pointers.TryGetValue(touch.fingerId, out data);
            if (created)
            {
                data = new PointerEventData(this);
                data.pointerId = touch.fingerId;
                data.position = touch.position;
                this.pointers[touch.fingerId] = data;
            }
            bool pressed = created || touch.phase == TouchPhase.Began;
            bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            data.delta = pressed ? Vector2.zero : touch.position - data.position;
            data.position = touch.position;
            GameObject over = StandInUi.Raycast(touch.position);
            if (pressed)
            {
                this.Press(data, over);
            }
            if (released)
            {
                this.Release(data, over);
                this.pointers.Remove(touch.fingerId);
                return;
            }
            this.EnterAndExit(data, over);
            this.Drag(data);
        }

        private void Press(PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            this.EnterAndExit(data, over);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            data.rawPointerPress = over;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
        }

        /// <summary>
        /// Up to the pressed object, a click if released over the object that was pressed, the end of a
        /// drag, and an exit, as a lifted finger hovers nothing.
        /// </summary>
        private void Release(PointerEventData data, GameObject over)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.dragging = false;
            data.pointerDrag = null;
            this.EnterAndExit(data, null);
        }

        /// <summary>
        /// Exit to the objects from the old one up to the common ancestor, enter to those from the new one.
        /// </summary>
        private void EnterAndExit(PointerEventData data, GameObject over)
        {
            GameObject old = data.pointerEnter;
            if (old == over)
            {
                return;
            }
            GameObject common = null;
            for (Transform current = old != null ? old.transform : null; current != null && common == null; current = current.parent)
            {
                if (over != null && over.transform.IsChildOf(current))
                {
                    common = current.gameObject;
                }
            }
            for (Transform current = old != null ? old.transform : null; current != null && current.gameObject != common; current = current.parent)
            {
                ExecuteEvents.Execute(current.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            data.pointerEnter = over;
            for (Transform current = over != null ? over.transform : null; current != null && current.gameObject != common; current = current.parent)
            {
                ExecuteEvents.Execute(current.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        /// <summary>
        /// A drag begins once the finger has moved past the threshold (at once where the dragged object
        /// turned the threshold off); the pressed object then gets its up and no click.
        /// </summary>
        private void Drag(PointerEventData data)
        {
            if (data.pointerDrag == null || data.delta == Vector2.zero)
            {
                return;
            }
            if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= DragThreshold * DragThreshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (!data.dragging)
            {
                return;
            }
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        #endregion touches
    }
}
