/*
 * Turns touches on this object into a drag carried out by a DPDragMode. Touches arrive through the
 * raycast receivers' OnTouch and leave through DPInput's OnTouchUp; while any is held,
 * DPDragManager calls DPUpdate each frame. While idle, DPUpdate sums the newest touch's movement
 * and, with autoStartStop, starts dragging past the distance threshold; while dragging, it casts a
 * ray through that touch into DragAreaController and passes the hit position and normal to the
 * mode. Physics modes are also driven by DPFixedUpdate, which fires OnDragging for them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ZenvoRix
{
public abstract class DPDrag : MonoBehaviour
{
    public delegate void DragHandler(DPDrag drag);
    public event DragHandler OnDragStart;
    public event DragHandler OnDragging;
    public event DragHandler OnDragEnd;

    public void TriggerEvent(DragHandler dragHandler)
    {
        if (dragHandler != null)
            dragHandler(this);
    }


    public enum DragState { Idle, Dragging }
    DragState dragState;
    public DragState State { get { return dragState; } }



    [SerializeField]
    protected DPDragMode dragMode;
    [SerializeField]
    DPDragSettings settings;
    public DPDragSettings Settings { get { return settings; } }



    /// <summary>
    /// Held touches in arrival order, capped at maxTouches; the last entry is the newest and steers
    /// the drag.
    /// </summary>
    List<DPTouch> touches;




    Transform myTransform;
    public Transform MyTransform { get { return myTransform; } }

    float totalDistance;
    Vector3? targetNormal;
    Vector3? targetPosition;
    DPDragManager dragManager;
    bool isDPUpdateRegistered;
    /// <summary>
    /// Screen-space gap between the object and the touch, added to the touch position when casting
    /// the drag ray.
    /// </summary>
    Vector2 initialOffset = Vector3.zero;
    Ray ray;
    public abstract DPDragAreaController DragAreaController { get; }

    public abstract void SetMode(DPDragModeType newDragModeType);

    protected abstract bool HasRigidbody();



    // This method forces the beginning of dragging
    // Implementation:
    //      Mimics a touch with the given raycast hit
    public void ForceStartDragging(DPRaycastHit rayHit)
    {
        // Dragging does not begin here: the touch is recorded and registered for updates, and
        // DPUpdate starts the drag once the threshold is passed with autoStartStop on.
        HandleOnTouch(rayHit);
    }

    // This method forces the end of dragging
    // Implementation:
    //      Simulates releasing whatever touches are currently active on the object
    public void ForceStopDragging()
    {
        // Iterates a copy because HandleOnTouchUp removes from the list. With touches A then B,
        // releasing A leaves B newest, and releasing B stops the drag if autoStartStop is set.
        List<DPTouch> touchesCopy = new List<DPTouch>(touches);
        touchesCopy.ForEach(touch =>
        {
            HandleOnTouchUp(touch);
        });
    }



    void Awake()
    {
        Inititalise();
    }

    void OnDestroy()
    {
        // Undoes each subscription and registration so DPInput, the receivers and the drag manager
        // stop calling this destroyed component.
        DPInput.Instance.OnTouchUp -= HandleOnTouchUp;

        foreach (DPRaycastReceiver rc in Settings.raycastReceivers)
        {
            if (rc != null)
                rc.OnTouch -= HandleOnTouch;
        }

        dragManager.UnRegisterDPUpdate(this);
        dragManager.UnRegisterDPFixedUpdate(this);
    }

    void OnValidate()
    {
        // Check if the physics drag modes can be enabled.
        if (Settings.dragModeType == DPDragModeType.MovePhysics && !HasRigidbody())
        {
            Debug.LogError("To enable DragModePhysics, gameobject " + gameObject.name + " needs a rigidbody component");
            // Falls back to the transform counterpart of the physics mode so the object still
            // drags without a rigidbody.
            Settings.dragModeType = DPDragModeType.MoveTransform;
        }
        else if (Settings.dragModeType == DPDragModeType.RotatePhysics && !HasRigidbody())
        {
            Debug.LogError("To enable DragModePhysics, gameobject " + gameObject.name + " needs a rigidbody component");
            Settings.dragModeType = DPDragModeType.RotateTransform;
        }

        else if (DidDragModeChanged())
            SetMode(Settings.dragModeType);
    }


    private void Inititalise()
    {
        // Settings must be completed first, since subscribing walks the receiver array and the
        // touch list's capacity comes from maxTouches.
        ApplySettings();
        ListenToTouchEvents();
        SetVariables();
        SetMode(Settings.dragModeType);
        dragManager = DPDragManager.Instance;
    }

    private void ApplySettings()
    {
        if (Settings == null)
            settings = new DPDragSettings();

        bool noDPRaycastReceiversAssigned = Settings.raycastReceivers == null || Settings.raycastReceivers.Length == 0;


        if (noDPRaycastReceiversAssigned)
        {
            Settings.raycastReceivers = new DPRaycastReceiver[1];
            DPRaycastReceiver component = GetComponent<DPRaycastReceiver>();
            if (component)
                Settings.raycastReceivers[0] = component;
            else
                Debug.LogError("Please specify raycast receiver for " + gameObject.name);
        }


        if (Settings.raycastCamera == null)
            Settings.raycastCamera = Camera.main;
    }

    private void ListenToTouchEvents()
    {
        foreach (DPRaycastReceiver rc in Settings.raycastReceivers)
            rc.OnTouch += HandleOnTouch;

        DPInput.Instance.OnTouchUp += HandleOnTouchUp;
    }

    private void SetVariables()
    {
        touches = new List<DPTouch>(Settings.maxTouches);
        myTransform = GetComponent<Transform>();
    }



    protected bool DidDragModeChanged()
    {
        // This condition return true when:
        // There is a dragMode defined and the Settings dragMode is different than the dragMode dragMode
        // This condition can be true when changing the dragMode in the inspector, as Settings don't get updated until PlayMode or any other recompile.
        // Returning true requires a call to SetMode() method
        return dragMode != null && Settings.dragModeType != dragMode.dragModeType;
    }



    // HANDLERS
    private void HandleOnTouch(DPRaycastHit rayHit)
    {
        if (touches.Count < Settings.maxTouches)
        {
            // Both branches append, so the newest touch always ends up last.
            if (dragState == DragState.Idle)
            {
                touches.Add(rayHit.touch);
            }
            else if (dragState == DragState.Dragging)
            {
                // If currently dragging, insert last touch to the end. 
                touches.Insert(touches.Count, rayHit.touch);
            }

            if (isDPUpdateRegistered == false)
            {
                isDPUpdateRegistered = true;
                dragManager.RegisterDPUpdate(this);
            }

            // Recomputed for each new touch. Example: object on screen at (400, 300) touched at
            // (380, 310) gives (20, -10), so later rays pass through the touch plus (20, -10) and
            // the object keeps that gap instead of jumping under the finger.
            if (Settings.keepInitialTouchScreenOffset)
                initialOffset = (Vector2)rayHit.camera.WorldToScreenPoint(MyTransform.position) - rayHit.touch.touchPosition;
        }
    }

    private void HandleOnTouchUp(DPTouch touch)
    {
        bool isLastTouch = false;

        // This handler listens to DPInput globally, so it may see touches this object never
        // recorded; Remove leaves the list unchanged for those.
        if ((touches.Count > 0) && (touch == touches[touches.Count - 1]))
            isLastTouch = true;


        touches.Remove(touch);


        // Only releasing the newest touch resets distance and offset or can stop the drag.
        if (isLastTouch)
        {
            switch (dragState)
            {
                case DragState.Idle:
                    break;

                case DragState.Dragging:
                    // If other touches remain, the drag continues on the next newest one, now with
                    // a zero offset.
                    if (touches.Count == 0 && Settings.autoStartStop)
                        StopDragging();

                    break;
            }

            totalDistance = 0;

            initialOffset = Vector2.zero;
        }

        if (touches.Count == 0)
        {
            dragManager.UnRegisterDPUpdate(this);
            isDPUpdateRegistered = false;
        }

    }



    // DRAGGING METHODS

    private void DragStartCheck()
    {
        // Distance grows by the newest touch's per-frame movement while idle and is reset only
        // when that touch is released.
        totalDistance += touches[touches.Count - 1].deltaPosition.magnitude;


        if (Settings.autoStartStop)
            if (DPGestureRecognizer.ScreenPixelsToCM(totalDistance) > Settings.startDistanceThreshold || Settings.startDistanceThreshold == 0)
            StartDragging();
    }

    // called by DPDrag Manager every frame when drag object is active
    internal void DPUpdate()
    {
        if (!isActiveAndEnabled)
            return;

        if (dragState == DragState.Idle)
        {
            DragStartCheck();
            return;
        }

        UpdateTargetPosition();

        if (dragMode.HasDpUpdate())
            dragMode.DPUpdate(targetPosition, targetNormal);

        if (Settings.dragModeType == DPDragModeType.MoveTransform || Settings.dragModeType == DPDragModeType.RotateTransform)
            TriggerEvent(OnDragging);

    }

    internal void DPFixedUpdate()
    {
        if (!isActiveAndEnabled)
            return;

        // Called only while dragging in a mode with fixed updates, since StartDragging is the sole
        // place that registers it.
        dragMode.DPFixedUpdate(targetPosition, targetNormal);

        if (Settings.dragModeType == DPDragModeType.MovePhysics || Settings.dragModeType == DPDragModeType.RotatePhysics)
            TriggerEvent(OnDragging);
    }

    private void UpdateTargetPosition()
    {
        ray = Settings.raycastCamera.ScreenPointToRay(touches[touches.Count - 1].touchPosition + initialOffset);
        targetPosition = DragAreaController.Raycast(ray, out targetNormal);
        
        // Shifts the target so the custom pivot, not the transform origin, lands on the hit.
        // Example: hit (2, 0, 5), pivot (0, 1, 0), no rotation gives target (2, -1, 5), placing
        // the pivot at (2, 0, 5). A null target stays null.
        if (settings.customPivot.enabled)
            targetPosition -= myTransform.rotation * settings.customPivot.pivot;
    }

    /// <summary>
    /// Can also be called directly; calling it while already dragging only logs an error.
    /// </summary>
    public void StartDragging()
    {
        if (dragState != DragState.Dragging)
        {
            dragState = DragState.Dragging;
            dragMode.StartDragging();

            if (dragMode.HasDPFixedUpdate())
                dragManager.RegisterDPFixedUpdate(this);

            TriggerEvent(OnDragStart);

            if (DragAreaController.CollidersCount == 0 && DragAreaController.fallbackPlane == null)
                Debug.LogWarning("You didn't assign any drag colliders or fallback plane to DragAreaController on " + gameObject.name);
        }
        else Debug.LogError("You are already dragging this object.");

    }

    /// <summary>
    /// Also reached from HandleOnTouchUp when the last touch lifts with autoStartStop on; a second
    /// call logs an error instead of firing OnDragEnd again.
    /// </summary>
    public void StopDragging()
    {
        if (dragState != DragState.Idle)
        {
            dragState = DragState.Idle;
            // In drag mode physics this variable must be null otherwise a join is added on drop.
            targetPosition = null;
            dragMode.StopDragging();


            if (dragMode.HasDPFixedUpdate())
                dragManager.UnRegisterDPFixedUpdate(this);

            TriggerEvent(OnDragEnd);

        }
        else Debug.LogError("This object is not being dragged.");

    }



    protected bool HasPlane()
    {
        return DragAreaController != null && DragAreaController.fallbackPlane != null;
    }

    protected void InstantiateDragPlane()
    {
        // Creates a DPPlane object at this object's position and makes it the controller's
        // fallback plane, replacing any plane already set.
        GameObject go = new GameObject(gameObject.name + "FallBackDragPlane", typeof(DPPlane));

        go.transform.position = transform.position;
        DragAreaController.fallbackPlane = go.GetComponent<DPPlane>();
    }

    
        void OnDrawGizmosSelected()
        {
            if (settings != null && settings.customPivot.enabled)
            {
                Color originalColor = Gizmos.color;
                Gizmos.color = settings.customPivot.pivotGizmoColor;
                Gizmos.DrawSphere(transform.position + transform.rotation * settings.customPivot.pivot, settings.customPivot.pivotGizmoSize);
                Gizmos.color = originalColor;
            }
        }
}
}
