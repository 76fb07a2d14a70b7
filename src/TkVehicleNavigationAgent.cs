/*
 * Uses a NavMeshAgent as a leash point for one vehicle. Targets go to the agent, which reports its
 * destination back to the vehicle controller, and each frame while moving the agent is dragged to
 * stay a short distance ahead of the vehicle, or behind it when reversing. Initialise must run
 * before StartNavigation, which applies the vehicle's settings, warps the agent onto the vehicle
 * and enables it. StopNavigation, DisableAgent and ResetAgent tear this down. Reversing is decided
 * from the destination's distance and angle relative to the vehicle.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class TkVehicleNavigationAgent : MonoBehaviour 
{
    private NavMeshAgent agent;
    private TkVehicleController currentVehicle;

    private bool isReversing;
    private bool isMoving;

    /// <summary>
    /// Dot-product limit: a target direction whose dot with forward is below -0.5 lies more than
    /// 120 degrees off it, behind the vehicle.
    /// </summary>
    private readonly float reversingAngleBehindVehicle = -0.5f;
    /// <summary>
    /// These defaults apply until ApplyAgentSettings overwrites them from the vehicle's settings.
    /// </summary>
    private float minDistanceAheadOfVehicle = 1f;
    private float maxDistanceAheadOfVehicle = 2f;
    private float maxReversingDistance = 5f;
    private float reversingRadius = 5f;
    private float minTargetDistance = 1f;

    public bool IsMoving { get { return isMoving; } }

    public void Initialise()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    public void StartNavigation(TkVehicleController vehicleFollowing, TkVehicleMovementSettings vehicleSettings)
    {
        currentVehicle = vehicleFollowing;

        ApplyAgentSettings(vehicleSettings);

        agent.Warp(vehicleFollowing.transform.position);

        agent.enabled = true;
    }

    private void ApplyAgentSettings(TkVehicleMovementSettings vehicleSettings)
    {
        agent.height = vehicleSettings.Height;

        minTargetDistance = vehicleSettings.MinTargetDistanceFromVehicle;
        minDistanceAheadOfVehicle = vehicleSettings.MinAgentDistanceAheadOfVehicle;
        maxDistanceAheadOfVehicle = vehicleSettings.MaxAgentDistanceAheadOfVehicle;
        maxReversingDistance = vehicleSettings.MaxAgentDistanceBehindVehicle;
        reversingRadius = vehicleSettings.ReversingRadius;
    }

    public bool SetAgentTarget(Vector3 target)
    {
        bool targetSet = false;

        // Distance is measured from the vehicle, not the agent, so taps close to the vehicle are
        // ignored and nothing changes.
        float distanceToVehicle = Vector3.Distance(currentVehicle.transform.position, target);

        if(distanceToVehicle > minTargetDistance)
        {
            agent.SetDestination(target);

            // Passes the agent's own destination after SetDestination rather than the raw target.
            currentVehicle.UpdateDestination(agent.destination);

            isMoving = true;

            targetSet = true;
        }

        return targetSet;
    }

    private void Update()
    {
        if(isMoving)
            KeepAgentInRangeOfVehicle();
    }       

    private void KeepAgentInRangeOfVehicle()
    {
        if (currentVehicle != null)
        {            
            // Reversing is only switched off here; it is switched on only in WrapToCurrentVehicle.
            if(isReversing)
            {
                isReversing = CheckReversingStatus();
                currentVehicle.UpdateReversingStatus(isReversing);
            }

            Vector3 direction = this.transform.position - currentVehicle.transform.position;
            direction.y = 0;

            float distance = Vector3.Distance(this.transform.position, currentVehicle.transform.position);
            // Forward, the current distance is clamped, so 3.5 with a range of 1 to 2 becomes 2;
            // reversing uses the fixed maxReversingDistance. The direction is flattened, so the
            // agent keeps the vehicle's height. If the agent sits exactly on the vehicle, the
            // normalised direction is zero and it lands on the vehicle.
            distance = !isReversing ? Mathf.Clamp(distance, minDistanceAheadOfVehicle, maxDistanceAheadOfVehicle) :
                maxReversingDistance;

            Vector3 targetAheadOfVehicle = direction.normalized * distance +
                currentVehicle.transform.position;

            this.transform.position = targetAheadOfVehicle;
        }
    }

    public void StopNavigation()
    {
        // Off the navmesh none of this runs, so isMoving and isReversing keep their values.
        if (agent.isOnNavMesh)
        {
            agent.isStopped = true;
            agent.ResetPath();
            WrapToCurrentVehicle(agent.destination);

            isMoving = false;
            isReversing = false;
        }
    }

    public void DisableAgent()
    {
        agent.enabled = false;
        currentVehicle = null;
    }

    public void ResetAgent()
    {
        StopNavigation();
        // Stopping first needs the agent still enabled and currentVehicle still set, since
        // DisableAgent clears it.
        DisableAgent();
    }

    public void WrapToCurrentVehicle(Vector3 agentDestination)
    {
        if (currentVehicle != null)
        {
            // The first warp and the restored destination set up CheckReversingStatus, which reads
            // agent.destination. The second warp then puts the agent maxDistanceAheadOfVehicle in
            // front of the vehicle, or behind it when reversing.
            agent.Warp(currentVehicle.transform.position);
            agent.destination = agentDestination;
            Vector3 warpPos = currentVehicle.transform.position;
            Vector3 warpForward = currentVehicle.transform.forward;

            isReversing = CheckReversingStatus();
            currentVehicle.UpdateReversingStatus(isReversing);

            warpForward = !isReversing ? warpForward : -warpForward;
            warpPos += warpForward * maxDistanceAheadOfVehicle;

            agent.Warp(warpPos);
        }
    }

    private bool CheckReversingStatus()
    {
        float distanceToAgent = Vector3.Distance(currentVehicle.transform.position, agent.destination);
        if (distanceToAgent < reversingRadius)
        {
            Vector3 targetDir = (agent.destination - currentVehicle.transform.position).normalized;

            Vector3 vehicleForward = currentVehicle.transform.forward;
            float forwardDot = Vector3.Dot(targetDir, vehicleForward);

            // Example: a destination directly behind gives a dot of -1 and reverses; one straight
            // to the side gives 0 and does not.
            if (forwardDot < reversingAngleBehindVehicle)
            {
                return true;
            }
        }

        return false;
    }
}
