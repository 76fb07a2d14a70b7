/*
 * Pulls an object's rigidbody along the ground toward a vacuum point and reports when it gets
 * close. A caller calls MoveTowardsVacuum repeatedly, and ToggleVacuumStatus can pause the pull.
 * OnReachedTargetPos fires on each call that ends within 0.1 units, so it can fire more than once.
 * DestroyObject removes the rigidbody's whole GameObject.
 */
using System;
using UnityEngine;

#pragma warning disable 0649

[RequireComponent(typeof(SphereCollider))]
public class TkVacuumObject : MonoBehaviour
{
    public Action<TkVacuumObject> OnReachedTargetPos;

    [SerializeField]
    private Rigidbody mainRigidbody;

    [SerializeField]
    private bool canBeDestroyed = true;

    private Collider col;
    
    private bool canBeVacuumed = true;

    public bool CanBeDestroyed { get { return canBeDestroyed; } }

    public void ActivateCollider()
    {
        // The collider is looked up on the first call and cached after that.
        if (col == null)
        {
            col = GetComponent<Collider>();
        }
        
        if (col != null)
        {
            col.enabled = true;
        }
    }
    
    public void AssignRigidbody(Rigidbody rigidbody)
    {
        mainRigidbody = rigidbody;
    }

    public void ToggleVacuumStatus(bool on)
    {
        canBeVacuumed = on;
    }

    public void MoveTowardsVacuum(Vector3 targetPos, float speedModifier)
    {
        if (!canBeVacuumed || mainRigidbody == null)
        {
            return;
        }
            
        var distance = Vector3.Distance(mainRigidbody.position, targetPos);
        // Speed is inversely proportional to distance. With speedModifier 10, the object moves 2
        // units per second at distance 5 and 10 units per second at distance 1, so the pull grows
        // stronger as it nears.
        var speed = speedModifier / distance;
        // y is flattened after the distance is measured, so the pull stays horizontal while the
        // speed still counts the height difference.
        targetPos.y = mainRigidbody.position.y;

        Vector3 targetPosition = Vector3.MoveTowards(mainRigidbody.position, targetPos, Time.deltaTime * speed);

        mainRigidbody.MovePosition(targetPosition);

        if (Vector3.Distance(mainRigidbody.position, targetPos) < 0.1f)
        {
            if (OnReachedTargetPos != null)
            {
                OnReachedTargetPos(this);
            }
        }
    }

    public void DestroyObject()
    {
        if (mainRigidbody != null)
        {
            Destroy(mainRigidbody.gameObject);
        }
    }
}
