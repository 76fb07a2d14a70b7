/*
 * A fixed decoration block. It skips base helper setup, creates only a normal render helper and a
 * physics helper, and freezes its rigidbody. Its FixedUpdate is empty, so it never checks the grid
 * or places itself.
 */
using UnityEngine;

public class TkDecorationBlock : TkBuildingBlocksBase
{
    public override void Initialise()
    {
        base.Initialise();
    }

    protected override void SetupHelper()
    {
        normalBlockHelper = GetComponentInChildren<TkNormalBlockHelper>();
        objectPhysicHelper = new TkObjectPhysicHelper(objRigidbody);

        objectPhysicHelper.ModifyBlockRigidbody(false, false,
            RigidbodyConstraints.FreezeAll, false);
        blockRenderHelper = new TkBlockRenderHelper(normalBlockHelper, null);
    }

    /// <summary>
    /// A poof particle plays at the block's position on both show and hide.
    /// </summary>
    public void ToggleGameObject(bool on)
    {
        TkEnvironmentManager.Instance.ShowParticleAt(TkParticleEnum.General_Poof, transform.position);
        gameObject.SetActive(on);
    }

    protected override void FixedUpdate() { }
}
