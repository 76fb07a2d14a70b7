// Stand-in for the Unity engine: UnityEngine.EventSystems event data, handler interfaces, UIBehaviour and
// ExecuteEvents (which delivers an event to the handlers of an object, or of the first object up the
// hierarchy that has one).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the engine's UI components.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>
    /// What an event carries.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>
    /// One pointer (a finger) and what it is over, pressing and dragging.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            this.eligibleForClick = false;
            this.useDragThreshold = true;
        }

        /// <summary>
        /// The touch's finger id.
        /// </summary>
        public int pointerId { get; set; }

        /// <summary>
        /// Screen position, origin bottom-left.
        /// </summary>
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; }
    }

    /// <summary>
    /// Sends events to the handler components of objects.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler
        {
            get { return (handler, data) => handler.OnPointerEnter((PointerEventData)data); }
        }

        public static EventFunction<IPointerExitHandler> pointerExitHandler
        {
            get { return (handler, data) => handler.OnPointerExit((PointerEventData)data); }
        }

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return (handler, data) => handler.OnPointerDown((PointerEventData)data); }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return (handler, data) => handler.OnPointerUp((PointerEventData)data); }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (handler, data) => handler.OnPointerClick((PointerEventData)data); }
        }

        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag
        {
            get { return (handler, data) => handler.OnInitializePotentialDrag((PointerEventData)data); }
        }

        public static EventFunction<IBeginDragHandler> beginDragHandler
        {
            get { return (handler, data) => handler.OnBeginDrag((PointerEventData)data); }
        }

        public static EventFunction<IDragHandler> dragHandler
        {
            get { return (handler, data) => handler.OnDrag((PointerEventData)data); }
        }

        public static EventFunction<IEndDragHandler> endDragHandler
        {
            get { return (handler, data) => handler.OnEndDrag((PointerEventData)data); }
        }

        /// <summary>
        /// Calls the function on every active and enabled component of the object that handles the event;
        /// an exception is logged and the others still run. True if there was one.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers)
            {
                StandInPlayer.Guard(() => functor(handler, eventData));
            }
            return handlers.Count > 0;
        }

        /// <summary>
        /// Executes on the first object from the root upward that handles the event, and returns it.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }
            return handler;
        }

        /// <summary>
        /// The first object from the root upward with a component that handles the event.
        /// </summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            for (Transform current = root.transform; current != null; current = current.parent)
            {
                if (Handlers<T>(current.gameObject).Count > 0)
                {
                    return current.gameObject;
                }
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject target)
        {
            List<T> handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in target.GetComponents<Component>())
            {
                Behaviour behaviour = component as Behaviour;
                if (component is T && (behaviour == null || behaviour.isActiveAndEnabled))
                {
                    handlers.Add((T)(object)component);
                }
            }
            return handlers;
        }
    }
}
