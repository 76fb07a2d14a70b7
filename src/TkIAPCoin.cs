/*
 * Floats a marker object up and down with a sine wave while its coin child turns to face the main
 * camera, and hides the marker once every listed purchasable type is unlocked.
 */
using UnityEngine;

public class TkIAPCoin : MonoBehaviour
{
    [SerializeField]
    private Transform coin;

    [SerializeField]
    private TkIAPObjectType[] lockedTypes;

    private Vector3 originLocalPosition;
    private Camera mainCamera;

    private float offsetFactor = 1;
    private float timeScaler = 2;

    /// <summary>
    /// Needed before the first Update gives a useful position, since Float adds its offset to the
    /// stored position, which is zero until set here.
    /// </summary>
    public void Initialise()
    {
        originLocalPosition = transform.localPosition;
        mainCamera = Camera.main;
    }

    private void Update()
    {
        LookAtCamera();
        Float();
    }

    private void LookAtCamera()
    {
        if (mainCamera != null)
        {
            coin.LookAt(mainCamera.transform);
        }
    }

    private void Float()
    {
        // With timeScaler 2 and offsetFactor 1 the object rises and falls one unit around its
        // start, one cycle every pi seconds.
        float timer = Time.time * timeScaler;
        float offset_y = Mathf.Sin(timer) * offsetFactor;

        transform.localPosition = originLocalPosition + new Vector3(0, offset_y, 0);
    }

    private bool IsIAPTypesUnlocked()
    {
        // An empty array passes this loop, so CheckIAPTypesUnlocked then hides the marker at once.
        for (int i = 0; i < lockedTypes.Length; i++)
        {
            if (!TkIAPHelper.Instance.IsIAPObjectUnlocked(lockedTypes[i]))
            {
                return false;
            }
        }
        return true;
    }

    public void CheckIAPTypesUnlocked()
    {
        if (IsIAPTypesUnlocked())
        {
            DisableCoin();
        }
    }

    private void DisableCoin()
    {
        this.gameObject.SetActive(false);
    }

    private void OnToggleStoreUI(bool isOpen)
    {
        if (isOpen) { return; }
        CheckIAPTypesUnlocked();
    }
}
