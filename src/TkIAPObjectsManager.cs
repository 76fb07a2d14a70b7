/*
 * Coordinates the map's purchasable objects and the coin markers that advertise them. Initialise
 * registers the first instance as the static Instance, subscribes to purchase notifications and
 * initialises every object and coin. After a purchase the coins refresh at once, and newly
 * purchased objects unlock after a short delay with a particle effect. UnlockBoughtIAPObjects
 * restores unlock state without particles and treats everything as paid when IAP is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkIAPObjectsManager : MonoBehaviour, ITkMainGameComponent
{
    [SerializeField] private TkIAPObject[] iapObjectsOnMap = null;
    [SerializeField] private Transform iapCoinParent = null;
    [SerializeField] private TkIAPCoin[] iapCoins = null;
    [SerializeField] private float unlockAfterPurchaseDelay = 0.5f;
    [SerializeField] private float unlockParticleLoopDelay = 2.2f;

    private static TkIAPObjectsManager _instance = null;

    public static TkIAPObjectsManager Instance { get => _instance; }

    /// <summary>
    /// Only the first call sets anything up; later calls, on this or another instance, do nothing.
    /// </summary>
    public void Initialise()
    {
        if (_instance == null)
        {
            _instance = this;
            TkIAPHelper.Instance.OnItemBoughtAction += OnItemBought;
            InitialiseIAPPurchased();
            InitialiseIAPCoins();
        }
    }

    private void OnDestroy()
    {
        TkIAPHelper.Instance.OnItemBoughtAction -= OnItemBought;
        _instance = null;
    }

    private void InitialiseIAPPurchased()
    {
        for (int i = 0; i < iapObjectsOnMap.Length; i++)
        {
            iapObjectsOnMap[i].Initialise();
        }
    }

    private void InitialiseIAPCoins()
    {
        for (int i = 0; i < iapCoins.Length; i++)
        {
            iapCoins[i].Initialise();
        }
    }

    private void OnItemBought()
    {
        UpdateIAPCoins();
        // Unlocking waits unlockAfterPurchaseDelay seconds, 0.5 by default.
        InvokeHelper.Invoke(UnlockIAPObjectAfterPurchasing, unlockAfterPurchaseDelay);
    }

    private void UnlockIAPObjectAfterPurchasing()
    {
        for (int i = 0; i < iapObjectsOnMap.Length; i++)
        {
            TkIAPObject iapObject = iapObjectsOnMap[i];
            // The HasUnlocked check keeps objects that are already open from replaying their
            // particles.
            if (!iapObject.HasUnlocked() && iapObject.IsPurchased())
            {
                iapObject.UnlockObject();
                iapObject.PlayUnlockParticle(unlockParticleLoopDelay);
            }
        }
    }

    public void UnlockBoughtIAPObjects()
    {
        // When IAP is inactive, every object counts as paid and all are unlocked; otherwise only
        // purchased ones are.
        bool hasPaid = !TkIAPHelper.Instance.IsIAPActive;

        for (int i = 0; i < iapObjectsOnMap.Length; i++)
        {
            bool shouldBeUnlocked = (hasPaid) ? true : iapObjectsOnMap[i].IsPurchased();
            if (shouldBeUnlocked)
            {
                iapObjectsOnMap[i].UnlockObject();
            }
        }

        // When everything is paid the coin panels are hidden entirely; otherwise each coin
        // rechecks its types.
        if (hasPaid)
        {
            //hide IAP panels on map
            iapCoinParent.gameObject.SetActive(false);
        }
        else
        {
            UpdateIAPCoins();
        }
    }

    public void HideIAPCoins()
    {
        iapCoinParent.gameObject.SetActive(false);
    }

    public void ShowIAPCoins()
    {
        iapCoinParent.gameObject.SetActive(true);
    }

    private void UpdateIAPCoins()
    {
        for (int i = 0; i < iapCoins.Length; i++)
        {
            iapCoins[i].CheckIAPTypesUnlocked();
        }
    }

    /// <summary>
    /// Fills a test list in TkIAPHelper, unlocks each listed type on the map without particles, and
    /// hides the coins.
    /// </summary>
    public void TestUnlockAllIAPObjects()
    {
        TkIAPHelper.Instance.SetUpTestList();
      
        List<TkIAPObjectType> iapObjectList = TkIAPHelper.Instance.GetIAPObjectsToUnlock();
        foreach (TkIAPObjectType iapObject in iapObjectList)
        {
            UnlockIAPObjectOnMap(iapObject);
        }

        HideIAPCoins();
    }

    public void UnlockIAPObjectOnMap(TkIAPObjectType iapObjectType)
    {
        foreach (TkIAPObject iapObject in iapObjectsOnMap)
        {
            // Only the first non-null object of the type is unlocked.
            if (null != iapObject && iapObject.IAPObjectType() == iapObjectType)
            {
                iapObject.UnlockObject();
                break;
            }
        }
    }
}
