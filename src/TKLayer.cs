/*
 * Converts single-bit LayerMask values back into layer indices for assigning GameObjects, and
 * keeps named masks for project layers. Each mask is built once, at type initialisation, by
 * shifting 1 left by the index Unity reports for that layer name.
 */
using UnityEngine;

/// <summary>
/// TKLayer class
/// Store commonly used Layer in a static readonly LayerMask
/// </summary>
public class TKLayer
{
    /// <summary>
    /// Only can be one layer at a time
    /// </summary>
    public static void SetLayer(GameObject go, LayerMask layerMask)
    {
        // The base-2 logarithm of a single-bit mask 1 << n is n, so a mask value of 256 gives
        // layer 8. With several bits set the cast truncates toward the highest bit, so a value of
        // 6 gives layer 2.
        int layer = (int)System.Math.Log(layerMask.value, 2);
        go.layer = layer;
    }

    public static void SetLayerRecursively(GameObject go, LayerMask layerMask)
    {
        int layer = (int)System.Math.Log(layerMask.value, 2);
        // Passing true includes inactive children, and the returned array contains the root's own
        // Transform, so the root is relabelled too.
        Transform[] childs = go.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in childs)
        {
            child.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Default Layer (0)
    /// </summary>
    public static readonly LayerMask Default = 1 << LayerMask.NameToLayer("Default");

    public static readonly LayerMask Map = 1 << LayerMask.NameToLayer("Map");

    public static readonly LayerMask GeneralTrigger = 1 << LayerMask.NameToLayer("GeneralTrigger");

    public static readonly LayerMask RaycastCollider = 1 << LayerMask.NameToLayer("RaycastCollider");

    public static readonly LayerMask Obstacle = 1 << LayerMask.NameToLayer("Obstacle");

    public static readonly LayerMask Collidible = 1 << LayerMask.NameToLayer("Collidible");

    public static readonly LayerMask VehicleTouch = 1 << LayerMask.NameToLayer("VehicleTouch");

    public static readonly LayerMask VehicleTriggerCol = 1 << LayerMask.NameToLayer("VehicleTriggerCol");

    public static readonly LayerMask BlockTriggerCol = 1 << LayerMask.NameToLayer("BlockTriggerCol");

    public static readonly LayerMask AnimalTriggerCol = 1 << LayerMask.NameToLayer("AnimalTriggerCol");

    public static readonly LayerMask BrokenPiece = 1 << LayerMask.NameToLayer("BrokenPiece");

    public static readonly LayerMask VacuumableObject = 1 << LayerMask.NameToLayer("VacuumableObject");

    public static readonly LayerMask TruckCollidible = 1 << LayerMask.NameToLayer("TruckCollidible");

    public static readonly LayerMask TankBullet = 1 << LayerMask.NameToLayer("TankBullet");

    public static readonly LayerMask IgnoreCaptureCamera = 1 << LayerMask.NameToLayer("IgnoreCaptureCamera");
}
