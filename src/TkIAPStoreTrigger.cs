/*
 * Turns a tap on a map object into opening the store for that object's purchase. Initialise
 * subscribes to the required raycast receiver and stores the owning object, and OnDestroy
 * unsubscribes. A tap on a purchased object does nothing; otherwise an access point built from the
 * map and the object's type opens the store.
 */
using ZenvoRix;
using UnityEngine;

[RequireComponent(typeof(DPRaycastReceiver))]
public class TkIAPStoreTrigger : MonoBehaviour
{
    private TkIAPObject IAPObject = null;
    private DPRaycastReceiver IAPRaycastReceiver = null;

    public void Initialise(TkIAPObject IAPObject)
    {
        IAPRaycastReceiver = GetComponent<DPRaycastReceiver>();
        IAPRaycastReceiver.OnTouchAndRelease += OnIAPTriggerClick;

        this.IAPObject = IAPObject;
    }

    private void OnDestroy()
    {
        if (IAPRaycastReceiver != null)
        {
            IAPRaycastReceiver.OnTouchAndRelease -= OnIAPTriggerClick;
        }
    }

    private void OnIAPTriggerClick(DPRaycastHit touch)
    {
        if (IAPObject.IsPurchased())
        {
            return; //not suppose to happen
        }

        string accessPoint = TkIAPAccessPoints.GetAccessPoint(AccessPointType.AccessPoint_Map, IAPObject.IAPObjectType());
        TkIAPHelper.Instance.OpenIAPStore(accessPoint);
    }
}
