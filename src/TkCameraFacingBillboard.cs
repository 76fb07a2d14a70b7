/*
 * Turns its object toward the main camera every frame. When a visibility messenger is assigned,
 * turning starts off and runs only between the messenger's enter-view and exit-view events.
 */
using UnityEngine;

public class TkCameraFacingBillboard : MonoBehaviour
{
    [SerializeField] private TkVisibilityMessenger visibilityMessenger;
    private Camera targetCamera;
    private bool faceCamera = true;

    void Start()
    {
        if(visibilityMessenger != null)
        {
            faceCamera = false;
            visibilityMessenger.OnEnteredView += OnEnteredView;
            visibilityMessenger.OnExitView += OnExitView;
        }
        
        // Camera.main is looked up only once here, so a main camera switched later is not tracked.
        targetCamera = Camera.main;
    }

    private void OnDestroy()
    {
        if(visibilityMessenger != null)
        {
            visibilityMessenger.OnEnteredView -= OnEnteredView;
            visibilityMessenger.OnExitView -= OnExitView;
        }
    }

    void Update()
    {
        if(targetCamera != null && faceCamera)
        {
            transform.LookAt(targetCamera.transform);
        }
    }

    private void OnEnteredView()
    {
        faceCamera = true;
    }

    private void OnExitView()
    {
        faceCamera = false;
    }
}
