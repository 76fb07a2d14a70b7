using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Class to make the bird follow a vehicle.
/// </summary>
public class TkFollowBird : TkBird
{
    [SerializeField]
    private FloatRange flySpeedRange = new FloatRange(9, 15);

    private Vector3 targetPosition;

    private Transform followTarget;

    private bool atTargetPosition;
    private float flySpeed;

    private Rigidbody birdRigidbody;

    private readonly float minDistanceFromTargetPosition = 3f;
    /// <summary>
    /// The bird stays between 3 and 8 units from the kart; beyond 8 a new spot is chosen.
    /// </summary>
    private readonly FloatRange distanceFromVehicleRange = new FloatRange(3, 8);

    /// <summary>
    /// Start the flying animation and set the default position and speed.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        ToggleFlyingAnimation(true);
        
        // World position, unlike TkFlyAwayBird, which stores a local one.
        defaultPosition = transform.position;
        // Each bird gets its own speed between 9 and 15, so the flock spreads out.
        flySpeed = flySpeedRange.RandomValue;
        birdRigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Check if the bird has a target to follow and act accordingly.
    /// </summary>
    private void Update()
    {
        if (followTarget != null)
        {
            FollowTarget();
        } 
        else if(followTarget == null && !atTargetPosition)
        {
            MoveToDefaultPosition();
        }
    }

    /// <summary>
    /// Set a new target that the bird should follow and stop it from being at its target.
    /// </summary>
    public void SetFollowTarget(Transform target)
    {
        followTarget = target;
        atTargetPosition = false;
    }

    /// <summary>
    /// Calculate a new position near the target to follow.
    /// </summary>
    public void GetPositionNearFollowTarget()
    {
        float distance = distanceFromVehicleRange.RandomValue;
        Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * distance;
        randomDirection += followTarget.position;
        NavMeshHit hit;
        // Samples the NavMesh near the random point using area mask 1; if no point is found the
        // old target is kept.
        if (NavMesh.SamplePosition(randomDirection, out hit, distance, 1))
        {
            targetPosition = hit.position;
            // Only the ground position is used, so the bird keeps its flying height.
            targetPosition.y = transform.position.y;
        }
    }

    /// <summary>
    /// Follow the target vehicle and calculate a new position to follow if they are too far away from it.
    /// </summary>
    private void FollowTarget()
    {
        Vector3 positionOfBirdLookAt = transform.position;
        // The height difference is ignored so only horizontal distance decides when to find a new
        // spot.
        positionOfBirdLookAt.y = followTarget.transform.position.y;

        float distance = Vector3.Distance(followTarget.transform.position, positionOfBirdLookAt);
        if (distance > distanceFromVehicleRange.Max)
        {
            atTargetPosition = false;
            GetPositionNearFollowTarget();
        }

        if (!atTargetPosition)
        {
            Quaternion rotation = Quaternion.LookRotation(followTarget.position - transform.position);
            birdRigidbody.MoveRotation(rotation);

            // The step is scaled by frame time, so the speed in units per second does not depend
            // on frame rate.
            Vector3 position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * flySpeed);
            birdRigidbody.MovePosition(position);

            if (WithinTargetRadius(targetPosition))
            {
                atTargetPosition = true;
            }
        }
    }

    /// <summary>
    /// Move the bird back to the default position it had at the start of the map.
    /// </summary>
    private void MoveToDefaultPosition()
    {
        // Moves the transform directly instead of the rigidbody, unlike following.
        transform.LookAt(defaultPosition);

        transform.position = Vector3.MoveTowards(transform.position, defaultPosition, Time.deltaTime * flySpeed);

        if (WithinTargetRadius(defaultPosition))
        {
            atTargetPosition = true;
        }
    }
    
    private bool WithinTargetRadius(Vector3 target)
    {
        bool pointIsWithinRadius = false;
        
        // Counts as arrived within 3 units.
        if (Vector3.Distance(transform.position, target) <= minDistanceFromTargetPosition)
        {
            pointIsWithinRadius = true;
        }

        return pointIsWithinRadius;
    }
}
