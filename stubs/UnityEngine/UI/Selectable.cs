// Stand-in for the Unity engine: UnityEngine.UI.Selectable and Slider. A Selectable takes the pointer events
// of its object (no visual transitions here); a Slider follows the finger along its own rect while it is
// interactable, keeps its value within minValue..maxValue and invokes onValueChanged when it changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI control that can be made non-interactable.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private bool interactableValue = true;

        public bool interactable
        {
            get { return this.interactableValue; }
            set { this.interactableValue = value; }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    /// <summary>
    /// A value between minValue and maxValue set by a finger pressing or dragging along the slider's rect.
    /// </summary>
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private Direction directionValue = Direction.LeftToRight;
        private float minValueField;
        private float maxValueField = 1f;
        private float valueField;
        private SliderEvent onValueChangedField = new SliderEvent();

        /// <summary>
        /// Which way along the rect the value grows.
        /// </summary>
        public Direction direction
        {
            get { return this.directionValue; }
            set { this.directionValue = value; }
        }

        public float minValue
        {
            get { return this.minValueField; }
            set
            {
                this.minValueField = value;
                this.Set(this.valueField);
            }
        }

        public float maxValue
        {
            get { return this.maxValueField; }
            set
            {
                this.maxValueField = value;
                this.Set(this.valueField);
            }
        }

        public float value
        {
            get { return this.valueField; }
            set { this.Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return this.onValueChangedField; }
            set { this.onValueChangedField = value; }
        }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, this.minValueField, this.maxValueField);
            if (this.valueField == clamped)
            {
                return;
            }
            this.valueField = clamped;
            this.onValueChangedField.Invoke(clamped);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (this.isActiveAndEnabled && this.interactable)
            {
                base.OnPointerDown(eventData);
                this.FollowPointer(eventData);
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (this.isActiveAndEnabled && this.interactable)
            {
                this.FollowPointer(eventData);
            }
        }

        /// <summary>
        /// A slider moves with the finger at once, without waiting for the drag threshold.
        /// </summary>
        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }

        /// <summary>
        /// Sets the value from where the finger is along the slider's own rect.
        /// </summary>
        private void FollowPointer(PointerEventData eventData)
        {
            RectTransform area = this.transform as RectTransform;
            Vector2 local;
            if (area == null || !area.ScreenToLocal(eventData.position, out local))
            {
                return;
            }
            Rect bounds = area.rect;
            bool vertical = this.directionValue == Direction.BottomToTop || this.directionValue == Direction.TopToBottom;
            float length = vertical ? bounds.height : bounds.width;
            if (length <= 0f)
            {
                return;
            }
            float along = Mathf.Clamp01(vertical ? (local.y - bounds.y) / length : (local.x - bounds.x) / length);
            if (this.directionValue == Direction.RightToLeft || this.directionValue == Direction.TopToBottom)
            {
                along = 1f - along;
            }
            this.value = Mathf.Lerp(this.minValueField, this.maxValueField, along);
        }
    }
}
