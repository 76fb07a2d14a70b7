/*
 * Tracks which purchasable buildings and vehicles the player owns and gates access to the purchase
 * plugin's store and starter UI. A lazily created singleton maps each product ID to the object
 * types it unlocks, reads the global enabled flag and subscribes to TKIAPListener's static
 * actions. It then registers a TKIAPListener as the plugin's listener. When setup completes it
 * collects the types from every purchased ID and raises OnIAPSetupFinished; later purchases add
 * their types and raise OnItemBoughtAction. Store open or close updates IsOpen and raises
 * OnIAPMenuVisibilityChanged, and store and starter calls go through only while IAP is enabled and
 * not temporarily deactivated.
 */
using System;
using System.Collections.Generic;
using DRATEREX.IAP;

/// <summary>
/// Feed parameters and retrieve status from IAP plugins
/// IAP - In App Purchase / In Game Purchase
/// </summary>
public class TkIAPHelper
{
    #region Event
    /// <summary>
    /// Subscribe to trigger an action when setup is completed and external IAP instance is instatiated
    /// </summary>
    public event Action OnIAPSetupFinished;

    /// <summary>
    /// Subscribe to listen when an IAP item is bought
    /// </summary>
    public event Action OnItemBoughtAction;

    /// <summary>
    /// Subscribe to listen when IAP menu opens or closes UI
    /// </summary>
    public event Action<bool> OnIAPMenuVisibilityChanged;
    #endregion

    /// <summary>
    /// Fills the unlock list before notifying subscribers, so they see the already-purchased types
    /// when the event fires.
    /// </summary>
    private void OnIAPSetupCompleted()
    {
        InitialiseBundleIDs();
        if (OnIAPSetupFinished != null)
        {
            OnIAPSetupFinished();
        }
    }

    #region IAP
    private DRATEREX.IAP.IIAPListener IAPListener;

    /// <summary>
    /// Types added through UnlockID appear at most once; SetUpTestList adds without that check.
    /// </summary>
    private List<TkIAPObjectType> iapObjectsToUnlock;
    public List<TkIAPObjectType> GetIAPObjectsToUnlock()
    {
        // Returns a new list, so callers can change their copy without affecting the stored one.
        return new List<TkIAPObjectType>(iapObjectsToUnlock);
    }

    /// <summary>
    /// Keys are product IDs and values list every object type that ID unlocks, so bundle IDs list
    /// several types and single-item IDs list one.
    /// </summary>
    private Dictionary<string, TkIAPObjectType[]> iapDictionary;

    private const string PaintingMachineID = "com.zenletix.trucks.building.color";
    private const string WashingStationID = "com.zenletix.trucks.building.carwash";
    private const string RoofStationID = "com.zenletix.trucks.building.roof";
    private const string AllMachinesBundleID = "com.zenletix.trucks.buildingbundle01";

    private const string TankID = "com.zenletix.trucks.vehicle.tank";
    private const string DrillID = "com.zenletix.trucks.vehicle.drill";
    private const string CleaningTruckID = "com.zenletix.trucks.vehicle.streetcleaner";
    private const string AllVehiclesBundleID = "com.zenletix.trucks.vehiclebundle01";

    private const string AllItemsBundleID = "com.zenletix.trucks.bundle01";

    private bool temporarilyDisableIAP;
    /// <summary>
    /// Read once in the constructor from the runtime core data; later changes to that setting are
    /// not seen by this instance.
    /// </summary>
    private bool isIAPActive;
    public bool IsIAPActive
    {
        get { return isIAPActive; }
    }

    private void CreateIAPDictionary()
    {
        iapDictionary = new Dictionary<string, TkIAPObjectType[]>();
        iapDictionary.Add(PaintingMachineID, new TkIAPObjectType[] { TkIAPObjectType.PaintingMachine});
        iapDictionary.Add(WashingStationID, new TkIAPObjectType[] { TkIAPObjectType.WashingStation});
        iapDictionary.Add(RoofStationID, new TkIAPObjectType[] { TkIAPObjectType.RoofMachine});
        // The building bundle unlocks all three buildings, the vehicle bundle below covers three
        // vehicles, and the full bundle covers all six types. Crane appears in no entry.
        iapDictionary.Add(AllMachinesBundleID, new TkIAPObjectType[] { TkIAPObjectType.PaintingMachine, TkIAPObjectType.WashingStation, TkIAPObjectType.RoofMachine});

        iapDictionary.Add(TankID, new TkIAPObjectType[] { TkIAPObjectType.Tank});
        iapDictionary.Add(DrillID, new TkIAPObjectType[] { TkIAPObjectType.Drill});
        iapDictionary.Add(CleaningTruckID, new TkIAPObjectType[] { TkIAPObjectType.CleaningTruck});
        iapDictionary.Add(AllVehiclesBundleID, new TkIAPObjectType[] { TkIAPObjectType.Tank, TkIAPObjectType.Drill, TkIAPObjectType.CleaningTruck});

        iapDictionary.Add(AllItemsBundleID, new TkIAPObjectType[] { TkIAPObjectType.PaintingMachine, TkIAPObjectType.WashingStation, TkIAPObjectType.RoofMachine, TkIAPObjectType.Tank, TkIAPObjectType.Drill, TkIAPObjectType.CleaningTruck});
    }

    private bool isOpen;
    public bool IsOpen
    {
        get { return isOpen; }
    }

    private static TkIAPHelper _instance;

    private TkIAPHelper()
    {
        iapObjectsToUnlock = new List<TkIAPObjectType>();
        CreateIAPDictionary();
        // Construction relies on DPBase.Instance already holding runtime core data, since the
        // enabled flag is read here.
        isIAPActive = DRATEREX.Base.DPBase.Instance.RuntimeCoreData.iapInformationData.enabled;

        // These are static actions, so the single instance created by Instance is the only
        // subscriber this class adds.
        TKIAPListener.OnItemBought += OnItemBought;
        TKIAPListener.OnToggleStoreUI += OnToggleStoreUI;
        TKIAPListener.OnSetupCompleted += OnIAPSetupCompleted;
    }

    public static TkIAPHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TkIAPHelper();
                // The listener is handed to the plugin only after construction has subscribed to
                // its static actions, so the handlers are attached before the plugin can call
                // through it.
                _instance.TrySetIAPListener();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Check if a vehicle unlocked by its vehicle type
    /// </summary>
    public bool IsVehicleUnlocked(TkVehicleType vehicleType)
    {
        TkIAPObjectType objectType = ConvertVehicleTypeToObjectType(vehicleType);
        return IsIAPObjectUnlocked(objectType);
    }

    /// <summary>
    /// Check if the item has been unlocked by its TkIAPObjectType
    /// </summary>
    public bool IsIAPObjectUnlocked(TkIAPObjectType objectType)
    {
        // Asks the plugin directly for each matching ID instead of using the unlock list. Tank,
        // for example, appears under TankID, the vehicle bundle and the full bundle, and owning
        // any of the three returns true.
        foreach (KeyValuePair<string, TkIAPObjectType[]> entry in iapDictionary)
        {
            // look for items same as object type
            if (ContainsIAPObjectType(entry.Value, objectType))
            {
                // do they have this id with IAP?
                bool isIDUnlocked = DRATEREX.IAP.IAP.HasPurchasedItem(entry.Key);
                if (isIDUnlocked)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public TkIAPObjectType ConvertVehicleTypeToObjectType(TkVehicleType vehicleType)
    {
        switch (vehicleType)
        {
            case TkVehicleType.Tank: return TkIAPObjectType.Tank;
            case TkVehicleType.Drill: return TkIAPObjectType.Drill;
            case TkVehicleType.CleaningTruck: return TkIAPObjectType.CleaningTruck;
        }

        // Any other vehicle type maps to None, and IsIAPObjectUnlocked returns false for None
        // because no dictionary entry lists it.
        return TkIAPObjectType.None;
    }

    /// <summary>
    /// Do not open store when models are loading or scene is loading
    /// </summary>
    public void OpenIAPStore(string accessPoint)
    {
        if (!IsReady()) { return; }
        if (ZenvoRix.Loader.IsLoading()) { return; }

        DRATEREX.IAP.IAP.ShowStoreUI(accessPoint);
    }

    public void ShowStarterUI()
    {
        if (!IsReady()) { return; }
        DRATEREX.IAP.IAP.ShowStarterUI();
    }

    public void ActivateIAP(bool showIAPButton = true)
    {
        // Cleared before ShowStarterUI, which checks IsReady and would otherwise return early.
        temporarilyDisableIAP = false;
        if (isIAPActive)
        {
            if (showIAPButton) { ShowStarterUI(); }
        }
    }

    public void DeactivateIAP(bool hideIAPButton = true)
    {
        temporarilyDisableIAP = true;
        if (isIAPActive)
        {
            if (hideIAPButton) { HidePurchaseButton(); }
        }
    }

    private void TrySetIAPListener()
    {
        if (IAPListener == null)
        {
            IAPListener = new TKIAPListener();
            DRATEREX.IAP.IAP.Listener = IAPListener;
        }
    }

    /// <summary>
    /// Unlock IAP items
    /// </summary>
    public void InitialiseBundleIDs()
    {
        // Does nothing while IAP is disabled or deactivated, leaving the list to be filled only by
        // later purchases.
        if (!IsReady()) { return; }

        foreach (KeyValuePair<string, TkIAPObjectType[]> entry in iapDictionary)
        {
            string id = entry.Key;
            bool isUnlocked = DRATEREX.IAP.IAP.HasPurchasedItem(id);
            if (isUnlocked)
            {
                UnlockID(id);
            }
        }
    }

    private void UnlockID(string id)
    {
        // IDs not in the dictionary, such as products this class does not know, are ignored.
        if (iapDictionary.ContainsKey(id))
        {
            foreach (TkIAPObjectType objectType in iapDictionary[id])
            {
                if (!iapObjectsToUnlock.Contains(objectType))
                {
                    iapObjectsToUnlock.Add(objectType);
                }
            }
        }
    }

    public void HidePurchaseButton()
    {
        if (!IsReady()) { return; }

        if (isIAPActive)
        {
            DRATEREX.IAP.IAP.HideStarterUI();
        }
    }

    private bool ContainsIAPObjectType(TkIAPObjectType[] objectTypes, TkIAPObjectType objectType)
    {
        for (int i = 0; i < objectTypes.Length; i++)
        {
            bool isEqual = objectTypes[i] == objectType;
            if (isEqual) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Whether IAP global setting has been set to be active, and if it has not been temporarily deactivated
    /// </summary>
    private bool IsReady()
    {
        // Both conditions must hold; ActivateIAP and DeactivateIAP toggle only the temporary flag.
        return isIAPActive == true && temporarilyDisableIAP == false;
    }

    private void OnIAPMenuStateChanged(bool visible)
    {
        if (OnIAPMenuVisibilityChanged != null)
        {
            OnIAPMenuVisibilityChanged(visible);
        }
    }

    private void OnItemBought(string id)
    {
        // The purchased ID's types are added before OnItemBoughtAction fires, so subscribers
        // reading the list see the new item; this path does not check IsReady.
        UnlockID(id);

        if (OnItemBoughtAction != null)
        {
            OnItemBoughtAction();
        }
    }

    private void OnToggleStoreUI(bool isOpen)
    {
        this.isOpen = isOpen;
        OnIAPMenuStateChanged(isOpen);
    }

    public void SetUpTestList()
    {
        // Adds all six types unconditionally, so calling it after purchases were recorded can
        // repeat entries.
        iapObjectsToUnlock.Add(TkIAPObjectType.PaintingMachine);
        iapObjectsToUnlock.Add(TkIAPObjectType.WashingStation);
        iapObjectsToUnlock.Add(TkIAPObjectType.RoofMachine);
        iapObjectsToUnlock.Add(TkIAPObjectType.Tank);
        iapObjectsToUnlock.Add(TkIAPObjectType.Drill);
        iapObjectsToUnlock.Add(TkIAPObjectType.CleaningTruck);
    }

    #endregion
}
