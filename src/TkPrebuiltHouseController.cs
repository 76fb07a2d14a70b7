/*
 * Picks the low-end or normal prebuilt house based on QualityHelper.DeviceQuality, builds it, and
 * then passes every tile in TkGridManager.TileList to SaveData.
 */
using UnityEngine;

public class TkPrebuiltHouseController : MonoBehaviour
{
    [SerializeField]
    private TkPrebuiltHouse lowEndDevicesHouse;
    [SerializeField]
    private TkPrebuiltHouse normalHouse;

    private DeviceQualities currentDeviceQuality;

    public void BuildPrebuiltHouseForDevice()
    {
        currentDeviceQuality = QualityHelper.DeviceQuality;

        // Any quality other than LowEnd gets the normal house.
        if (currentDeviceQuality == DeviceQualities.LowEnd)
        {
            lowEndDevicesHouse.SetupBuildingBlocks();
        }
        else
        {
            normalHouse.SetupBuildingBlocks();
        }

        TkDataManager.Instance.SaveData(TkGridManager.TileList.ToArray());
    }
}
