/*
 * Holds two inspector-set values for a block decoration, its decoration type and a
 * ground-floor-only flag, and exposes them read-only.
 */
using UnityEngine;

public class TkBuildingBlockDecorationBase : MonoBehaviour
{
    [SerializeField] bool isOnlyOnGroundFloor = false;
    [SerializeField] TkDecorationTypeEnum decorationType = TkDecorationTypeEnum.None;

    public bool IsOnlyOnGroundFloor { get { return isOnlyOnGroundFloor; } }
    public TkDecorationTypeEnum DecorationType { get { return decorationType; } }
}
