/*
 * Shows a speech-bubble image that follows a vehicle on screen. Initialise must run first: it
 * builds a dictionary from vehicle type to sprite out of the serialized pairs and then drops the
 * array. ShowBubble runs when canShowBubble is on and the vehicle's type still has a sprite. It
 * starts a timer of lifeTime seconds, subscribes to the vehicle's deactivation and positions the
 * bubble. LateUpdate then keeps the bubble on the vehicle's rigidbody every frame. When the time
 * runs out, that type's sprite is removed, so a type whose bubble timed out is not shown again.
 * The vehicle's deactivation also hides the bubble.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TkTutorialTruckBubble : MonoBehaviour
{
    private const float frameRateGap = 0.33f;

    [SerializeField]
    private Vector2 offset = new Vector2(0, 200);
    [SerializeField]
    private float lifeTime = 3;
    [SerializeField]
    private VehicleAndBubbleSpritePair[] vehicleAndSprites;
    [SerializeField]
    private Image bubbleImage;

    private Camera mainCam;
    private Camera canvasCamera;
    private RectTransform canvasRectTransform;
    private TkVehicle currentTruck;
    private Dictionary<TkVehicleType, Sprite> vehicleAndSpriteDictionary;
    private bool showBubble;
    private bool canShowBubble;
    private float startTime;
    private float endTime;
    private int lastTruckUpdatePositionFrame;

    public void Initialise(Camera uiCamera, RectTransform canvasTransform)
    {
        mainCam = TkCameraController.Instance.MainGameCamera;
        canvasCamera = uiCamera;
        canvasRectTransform = canvasTransform;
        vehicleAndSpriteDictionary = new Dictionary<TkVehicleType, Sprite>();
        foreach (VehicleAndBubbleSpritePair pair in vehicleAndSprites)
        {
            // Dictionary.Add throws on a duplicate key, so each vehicle type may appear only once
            // among the serialized pairs.
            vehicleAndSpriteDictionary.Add(pair.VehicleType, pair.BubbleSprite);
        }
        // The array is cleared after the copy, so the foreach above would fail on a second call;
        // Initialise must run only once.
        vehicleAndSprites = null;
    }

    private void OnDestroy()
    {
        // Removes the deactivation handler if a bubble is still showing when this object is
        // destroyed.
        if (currentTruck != null)
        {
            currentTruck.OnVehicleDeactivated -= OnCurrentTruckFinishedWithBubble;
        }
    }

    public void ToggleCanShowBubble(bool on)
    {
        canShowBubble = on;
    }

    public void ShowBubble(TkVehicle vehicle)
    {
        // The key check skips vehicle types whose entries were removed after their bubble timed
        // out.
        if (canShowBubble && vehicleAndSpriteDictionary.ContainsKey(vehicle.GetVehicleType))
        {
            startTime = Time.time;
            endTime = startTime + lifeTime;
            ToggleBubbleImage(true);
            currentTruck = vehicle;
            currentTruck.OnVehicleDeactivated += OnCurrentTruckFinishedWithBubble;
            SetImage(vehicle.GetVehicleType);
            // Positioned at once, so the bubble is already in place before the first LateUpdate.
            SetBubblePositionImmediate();
            showBubble = true;
        }
    }

    private void LateUpdate()
    {
        // With canShowBubble off, both the timer check and the following stop, but the image stays
        // enabled.
        if (canShowBubble && showBubble)
        {
            // Example: shown at time 10 with lifeTime 3, endTime is 13, and the first LateUpdate
            // at or after 13 removes the type and hides the bubble.
            if (Time.time >= endTime)
            {
                RemoveVehicleTypeFromDictionary(currentTruck.GetVehicleType);
                OnCurrentTruckFinishedWithBubble(currentTruck);
            }
            else
            {
                SetBubblePositionImmediate();
            }
        }
    }

    private void OnCurrentTruckFinishedWithBubble(TkVehicle vehicle)
    {
        showBubble = false;
        // The vehicle passed in is currentTruck on both paths, the timeout in LateUpdate and the
        // deactivation event.
        vehicle.OnVehicleDeactivated -= OnCurrentTruckFinishedWithBubble;
        currentTruck = null;
        ToggleBubbleImage(false);
    }

    private void ToggleBubbleImage(bool on)
    {
        bubbleImage.enabled = on;
    }

    private void SetBubblePositionImmediate()
    {
        RectTransform conversationRect = transform as RectTransform;
        conversationRect.anchoredPosition = GetNewBubblePosition();
    }

    private Vector2 GetNewBubblePosition()
    {
        Vector2 anchoredPosition = Vector2.zero;
        // Projects the rigidbody's world position to the screen with the game camera, then into
        // the canvas rectangle's local space with the UI camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, mainCam.WorldToScreenPoint(currentTruck.VehicleRigidbody.position), canvasCamera, out anchoredPosition);
        anchoredPosition += offset;
        return anchoredPosition;
    }

    private void SetImage(TkVehicleType vehicleType)
    {
        Sprite sprite;
        // TryGetValue leaves sprite null for a missing type; ShowBubble calls this only after
        // confirming the key.
        vehicleAndSpriteDictionary.TryGetValue(vehicleType, out sprite);
        bubbleImage.sprite = sprite;
    }

    private void RemoveVehicleTypeFromDictionary(TkVehicleType vehicleType)
    {
        if (vehicleAndSpriteDictionary.ContainsKey(vehicleType))
        {
            vehicleAndSpriteDictionary.Remove(vehicleType);
        }
    }

    [System.Serializable]
    private class VehicleAndBubbleSpritePair
    {
        [SerializeField]
        private TkVehicleType vehicleType;
        [SerializeField]
        private Sprite bubbleSprite;

        public TkVehicleType VehicleType
        {
            get
            {
                return vehicleType;
            }
        }

        public Sprite BubbleSprite
        {
            get
            {
                return bubbleSprite;
            }
        }
    }
}
