/*
 * A marker whose position, together with its inspector-set block type, material and shape, tells
 * TkPrebuiltHouse which block to spawn there.
 */
using UnityEngine;

public class TkPrebuiltPoint : MonoBehaviour
{
    #region Properties 

    public TkBlockType BlockType { get { return blockType; } }
    public TkBlockMaterial BlockMaterial { get { return blockMaterial; } }
    public TkBlockShape BlockShape { get { return blockShape; } }

    #endregion

    [SerializeField]
    private TkBlockType blockType;
    [SerializeField]
    private TkBlockMaterial blockMaterial;
    [SerializeField]
    private TkBlockShape blockShape;
}
