/*
 * Gathers touch input into one lazily created singleton that lives on its own DontDestroyOnLoad
 * GameObject. Each frame, Update turns Unity touches into pooled DPTouch objects kept in a list.
 * It raises OnTouchDown when a finger begins, OnTouching while it moves or rests, and OnTouchUp
 * just before the touch is removed and returned to the pool. Simulators inject their own touches
 * through HandleFakeTouch, which follows the same phase rules. DisableInput and application pause
 * flush the active list.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// DPInput is used to gather all touches input inside one game object
    /// </summary>
    public class DPInput : MonoBehaviour
    {
        /// <summary>
        /// Handlers receive the live DPTouch object, which is reset after OnTouchUp and may be
        /// reused for another finger, so values needed later must be copied.
        /// </summary>
        public delegate void DPInputHandler(DPTouch touch);
        public event DPInputHandler OnTouching;
        public event DPInputHandler OnTouchUp;

        //DPInputHandler event will be triggered when a touch began, such as mouse press or touch press
        public event DPInputHandler OnTouchDown;

        //const values
        private const int MouseFingerId = -1;
        /// <summary>
        /// Caps both the active list and the pool. A seventeenth finger that begins is ignored for
        /// its whole lifetime, because its later phases find no matching fingerId.
        /// </summary>
        private const int MaximumTouchesCount = 16;

        private readonly List<DPTouch> _touchList = new List<DPTouch>(MaximumTouchesCount);
        
        /// <summary>
        /// Filled with 16 objects in Initialize, so the first touches need no allocation.
        /// </summary>
        private Stack<DPTouch> _touchPool;
        
        //enable input
        private bool _enableInput = true;

        //should only have one instance of DPInput 
        private static bool _initialized;
        private static DPInput _instance;

        public static List<DPTouch> Touches
        {
            // Returns the list itself, not a copy, so callers see live changes and any change they
            // make affects tracking.
            get { return Instance._touchList; }
        }

        public static int TouchCount
        {
            get { return Instance._touchList.Count; }
        }


        /// <summary>
        /// Linear search by fingerId that returns null when no active touch has that id.
        /// </summary>
        public static DPTouch GetTouch(int fingerId)
        {
            foreach (var touch in Instance._touchList)
            {
                if (touch.fingerId == fingerId)
                    return touch;
            }
            return null;
        }

        public static DPInput Instance
        {
            get
            {
                // The first access from anywhere creates the GameObject, so even reading
                // TouchCount spawns DPInput.
                if (!_initialized)
                {
                    Initialize();
                }

                return _instance;
            }
        }
        
        /// <summary>
        /// Began adds the caller's own object rather than a pooled one, unless 16 touches are
        /// active. Moved and Stationary raise OnTouching without checking that the touch was added.
        /// Ended and Canceled raise OnTouchUp, then remove the object, reset its fields and may
        /// push it into the pool.
        /// </summary>
        public void HandleFakeTouch(DPTouch fakeTouch)
        {
            switch (fakeTouch.touchPhase)
            {
                case TouchPhase.Began:
                    if (_touchList.Count >= MaximumTouchesCount)
                    {
                        return;
                    }
                    _touchList.Add(fakeTouch);
                    TriggerEvent(OnTouchDown, fakeTouch);
                    break;

                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    TriggerEvent(OnTouching, fakeTouch);
                    break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    TriggerUntouched(fakeTouch);
                    break;
            }
        }
      
        #region private functions

        private static void Initialize()
        {
            GameObject singletonObject = new GameObject("DPInput");
            DontDestroyOnLoad(singletonObject);
            _instance = singletonObject.AddComponent<DPInput>();
            _instance._touchPool = new Stack<DPTouch>(MaximumTouchesCount);
            for (int index = 0; index < MaximumTouchesCount; index++)
            {
                _instance._touchPool.Push(new DPTouch());
            }

            _initialized = true;
        }

        public void EnableInput()
        {
            _enableInput = true;
        }

        public void DisableInput()
        {
            _enableInput = false;
            // Each pass removes _touchList[0], so the loop ends. Touches already Ended or Canceled
            // are dropped without OnTouchUp, and all others get OnTouchUp first.
            while (_touchList.Count > 0)
            {
                DPTouch dpTouch = _touchList[0];
                if(dpTouch.touchPhase == TouchPhase.Ended || dpTouch.touchPhase == TouchPhase.Canceled)
                {
                    RemoveTouch(dpTouch);
                }
                else
                {
                    TriggerUntouched(dpTouch);
                }   
            }
            _touchList.Clear();
        }
        
        private void Update()
        {
            // While input is disabled nothing is read. Fingers already down when it is re-enabled
            // are not tracked, since only a Began phase adds a touch.
            if (!_enableInput)
                return;

            UpdateInputInfo();
        }

        private void UpdateInputInfo()
        {
            UpdateTouchInfoWithTouch();
        }
        
        private DPTouch FindTouchByFingerID(int fingerID)
        {
            for( int i = 0 ; i < _touchList.Count ; i++ )
            {
                if(_touchList[i].fingerId == fingerID)
                {
                    return _touchList[i];
                }
            }
            return null;
        }

        private void RemoveTouch(DPTouch dpTouch) 
        {
            // Reset clears fingerId, raycastReceiver and the rest after removal. The push is
            // skipped at 16, so the pool never grows past the cap even when extra objects were
            // allocated.
            _touchList.Remove(dpTouch);
            dpTouch.Reset();

            if (_touchPool.Count < MaximumTouchesCount)
            {
                _touchPool.Push(dpTouch);
            }
        }

        /// <summary>
        /// Mouse version of the touch reader, treating the left button as finger -1.
        /// </summary>
        private void UpdateTouchInfoWithMouse()
        {
            bool isOverUI = false;
            if(EventSystem.current != null)
            {
                isOverUI = EventSystem.current.IsPointerOverGameObject();
            }

            if (Input.GetMouseButtonDown(0))
            {
                if(_touchList.Count >= DPInput.MaximumTouchesCount)
                {
                    return;
                }
                DPTouch dpTouch = _touchPool.Pop().Init(MouseFingerId,
                                                       TouchPhase.Began,
                                                       Input.mousePosition,
                                                       Vector2.zero,
                                                       Time.deltaTime,
                                                       isOverUI, false);
                _touchList.Add(dpTouch);
                TriggerEvent(OnTouchDown, dpTouch);
            }
            else
            {
                DPTouch dpTouch = FindTouchByFingerID(MouseFingerId);
                if ( dpTouch == null)
                {
                    return;
                }
                // Ends the touch when the button is released this frame or is no longer held,
                // which also catches a release missed between frames.
                if (Input.GetMouseButtonUp(0) == true || Input.GetMouseButton(0) == false)
                {
                    dpTouch.touchPosition = Input.mousePosition;
                    dpTouch.touchPhase = TouchPhase.Ended;
                    dpTouch.deltaPosition = Vector2.zero;
                    dpTouch.deltaTime = Time.deltaTime;
                    dpTouch.isOverUI = isOverUI;
                    TriggerUntouched(dpTouch);
                }
                else
                {
                    // The delta is taken before touchPosition is overwritten. Movement of one
                    // pixel or less counts as Stationary, so (100,100) to (100.8,100) gives
                    // magnitude 0.8.
                    Vector2 delta = ((Vector2)Input.mousePosition - dpTouch.touchPosition);
                    if (delta.magnitude > 1)
                    {
                        dpTouch.touchPhase = TouchPhase.Moved;
                    }
                    else
                    {
                        dpTouch.touchPhase = TouchPhase.Stationary;
                    }
                    dpTouch.touchPosition = Input.mousePosition;
                    dpTouch.deltaPosition = delta;
                    dpTouch.deltaTime = Time.deltaTime;
                    dpTouch.isOverUI = isOverUI;
                    TriggerEvent(OnTouching, dpTouch);
                }
            }
        }

        private void UpdateTouchInfoWithTouch()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                bool isOverUI = false;
                if (EventSystem.current != null)
                {
                    isOverUI = EventSystem.current.IsPointerOverGameObject(touch.fingerId);
                }
                // Began takes a pooled DPTouch when one is left and otherwise allocates, unless
                // the list is already full.
                if(touch.phase == TouchPhase.Began)
                {
                    if(_touchList.Count >= DPInput.MaximumTouchesCount)
                    {
                        continue;
                    }
                    DPTouch dpTouch;
                    if (_touchPool.Count > 0)
                    {
                        dpTouch = _touchPool.Pop();
                    }
                    else {
                        dpTouch = new DPTouch();
                    }
                    dpTouch.Init(touch.fingerId,
                                 touch.phase,
                                 touch.position,
                                 Vector2.zero,
                                 Time.deltaTime, 
                                 isOverUI, false);
                    _touchList.Add(dpTouch);
                    TriggerEvent(OnTouchDown, dpTouch);
                }
                else 
                {
                    // Fingers never added, such as ones that began while the list was full or
                    // while input was disabled, are skipped.
                    DPTouch dpTouch = FindTouchByFingerID(touch.fingerId);
                    if(dpTouch == null)
                    {
                        continue;
                    }
                    dpTouch.touchPhase = touch.phase;
                    // Uses the stored position before overwriting it, so the delta measures
                    // movement since this finger was last processed rather than Unity's own delta.
                    dpTouch.deltaPosition = touch.position - dpTouch.touchPosition;
                    dpTouch.touchPosition = touch.position;
                    dpTouch.deltaTime = Time.deltaTime;
                    dpTouch.isOverUI = isOverUI;
                    if (dpTouch.touchPhase == TouchPhase.Ended || dpTouch.touchPhase == TouchPhase.Canceled)
                    {
                        TriggerUntouched(dpTouch);
                    }
                    else 
                    {
                        TriggerEvent(OnTouching, dpTouch);
                    }
                }
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity calls this with true on pause and false on resume, and both cases end every
            // active touch with OnTouchUp. Each call removes the touch, so the loop ends.
            while (_touchList.Count > 0)
            {
                DPTouch dpTouch = _touchList[0];
                TriggerUntouched(dpTouch);
            }
            _touchList.Clear();
        }

        private void TriggerUntouched(DPTouch touch)
        {
            // OnTouchUp fires before RemoveTouch resets the object, so handlers still see the
            // final position and phase.
            TriggerEvent(OnTouchUp, touch);
            RemoveTouch(touch);
        }
        
        private void TriggerEvent(DPInputHandler eventToTrigger, DPTouch parameter)
        {
            if (eventToTrigger != null)
            {
                eventToTrigger(parameter);
            }
        }

        #endregion
    }
}
