/*
 * Switches a configured set of extra decoration objects on or off depending on whether the current
 * device quality reaches a target level, and logs an error for any empty slot in the array.
 */
using UnityEngine;

public class TkEnvironmentDecorationController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] extraDecorations;

    [SerializeField]
    private bool simulateQuality;

    [SerializeField]
    private DeviceQualities targetQuality = DeviceQualities.Middle;
    [SerializeField]
    private DeviceQualities simulatedQuality = DeviceQualities.High;

    /// <summary>
    /// Activate extra decorations according to the current device quality.
    /// </summary>
    public void ToggleExtraDecorations()
    {
        // Compares the enum's integer values, so the enum order matters: with the default Middle
        // target, any quality whose value is at or above Middle's enables the decorations.
        bool active = ((int)QualityHelper.DeviceQuality >= (int)targetQuality);
        for (int i = 0; i < extraDecorations.Length; i++)
        {
            if (extraDecorations[i] != null)
            {
                extraDecorations[i].SetActive(active);
                continue;
            }
            Debug.LogError(string.Concat(new object[]
            {
                "Null reference in TkEnvironmentDecorationController at index ",
                i
            }));
        }
    }
}
