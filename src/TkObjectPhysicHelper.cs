/*
 * Sets up and adjusts a block's rigidbody; the constructor starts it with gravity, non-kinematic,
 * unconstrained and at the light mass. Every method does nothing when no rigidbody was given.
 */
using UnityEngine;

/// <summary>
/// Handle rigidbody behavior
/// </summary>
public class TkObjectPhysicHelper
{
    private Rigidbody blockRigidbody;

    private float defaultMass = 0.01f;
    private float maxMass = 1f;

    public TkObjectPhysicHelper(Rigidbody blockRigidbody)
    {
        this.blockRigidbody = blockRigidbody;
        ModifyBlockRigidbody(true, false);
    }

    public void ModifyBlockRigidbody(bool useGravity, bool kinematic, RigidbodyConstraints constraints = RigidbodyConstraints.None, bool isOnBuilding = false)
    {
        if (blockRigidbody != null)
        {
            blockRigidbody.useGravity = useGravity;
            blockRigidbody.isKinematic = kinematic;
            blockRigidbody.constraints = constraints;
            // Blocks off a building use mass 0.01 and blocks on one use 1, so placed blocks are
            // far heavier.
            blockRigidbody.mass = (isOnBuilding == false) ? defaultMass : maxMass;
        }
    }

    public void AddForce(Vector3 direction, float strength, ForceMode mode = ForceMode.VelocityChange)
    {
        if (blockRigidbody != null)
        {
            // The default VelocityChange mode ignores mass, so strength scales the direction
            // straight into a speed change.
            blockRigidbody.AddForce(direction * strength, mode);
        }
    }

    public void ToggleRigidbodyCollisionDetection(bool on)
    {
        if (blockRigidbody != null)
        {
            blockRigidbody.detectCollisions = on;
        }
    }
}
