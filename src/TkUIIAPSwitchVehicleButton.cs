/*
 * Vehicle-switch button that, while locked, answers a press by opening the in-app purchase store
 * for its vehicle, replacing the base press handling entirely.
 */
using UnityEngine;
using UnityEngine.UI;

public class TkUIIAPSwitchVehicleButton : TkUISwitchVehicleButton
{
    #region Editor_Variables
    [SerializeField]
    private Image iapLockImage = null;
    #endregion //Editor_Variables

    #region Private_Variables
    private bool isLocked = true;
    #endregion //Private_Variables

    #region Protected_Methods
    protected override void OnPressedAction()
    {
        if (isLocked)
        {
            TryOpenIAPStore();
        }
    }
    #endregion //Protected_Methods
    
    #region Public_Methods
    public void ToggleLockImage(bool on)
    {
        if(iapLockImage != null)
        {
            iapLockImage.gameObject.SetActive(on);
            // The lock state changes only together with the image, so a button without a lock
            // image stays locked.
            isLocked = on;
        }
       
    }
    #endregion //Public_Methods

    #region Private_Methods
    private void TryOpenIAPStore()
    {
        TkIAPObjectType objectType = TkIAPHelper.Instance.ConvertVehicleTypeToObjectType(targetVehicle);
        bool isUnlocked = TkIAPHelper.Instance.IsIAPObjectUnlocked(objectType);
        // A vehicle that is already owned opens no store, even while the button is still marked
        // locked.
        if (isUnlocked)
        {
            return;
        }
        string accessPoint = TkIAPAccessPoints.GetAccessPoint(AccessPointType.AccessPoint_UI, objectType);
        TkIAPHelper.Instance.OpenIAPStore(accessPoint);
    }
    #endregion //Private_Methods
}
