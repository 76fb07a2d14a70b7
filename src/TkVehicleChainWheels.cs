/*
 * Adds a scrolling belt texture to the base wheel visuals, shifting the material's vertical offset
 * on every visual update.
 */
using UnityEngine;

public class TkVehicleChainWheels : TkVehicleWheels
{
    [SerializeField]
    private Material  rollBeltMaterial;
    [SerializeField]
    private float     rollModifier        = 0.0075f;

    private bool beltCanBeUpdated;

    public override void Initialise(TkAnimationPlayer animationPlayer, float vehicleMaxSpeed)
    {
        base.Initialise(animationPlayer, vehicleMaxSpeed);
    }

    protected override void UpdateWheelVisuals(bool isReversing)
    {
        base.UpdateWheelVisuals(isReversing);
        RollBelt(isReversing);
    }

    private void RollBelt(bool isReversing)
    {
        if (rollBeltMaterial != null)
        {
            float yOffset = isReversing ? -rollModifier : rollModifier;
            // Each update adds plus or minus rollModifier plus currentWheelSpeed * 0.01, e.g.
            // speed 5 forward adds 0.0075 + 0.05; only the fixed part flips when reversing, and x
            // is reset to 0.
            rollBeltMaterial.mainTextureOffset = new Vector2(0, rollBeltMaterial.mainTextureOffset.y + yOffset + currentWheelSpeed * 0.01f);  
        }
    }

    void OnDestroy()
    {
        if (rollBeltMaterial != null)
        {
            rollBeltMaterial.mainTextureOffset = Vector2.zero;
        }
    }
}
