/*
 * Switches the inherited raycast mask and UI blocking between a serialized driving-mode mask and
 * the mask saved by Initialise.
 */
using UnityEngine;
using ZenvoRix;

public class TkRaycastCamera : DPRaycastCamera
{
    [SerializeField]
    LayerMask drivingModeMask;

    LayerMask defaultMask;

    /// <summary>
    /// Call before turning driving mode off, or defaultMask is restored unset.
    /// </summary>
    public void Initialise()
    {
        BackUpLayerMask();
    }

    void BackUpLayerMask()
    {
        defaultMask = mask;
    }

    public void ToggleDrivingMode(bool on)
    {
        if (on)
        {
            blockedByUI = false;
            mask = drivingModeMask;
        }
        else
        {
            blockedByUI = true;
            mask = defaultMask;
        }
    }
}
