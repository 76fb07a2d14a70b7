/*
 * Serialisable set of tuning values for one vehicle type, edited in the inspector and exposed as
 * read-only properties. Values saved in the inspector replace these field initialisers.
 */
using UnityEngine;

[System.Serializable]
public class TkVehicleMovementSettings 
{
    [Tooltip("")]
    [SerializeField]
    private float baseOffset;
    [Tooltip("Radius of the vehicle for obstacle avoidance")]
    [SerializeField]
    private float radius = 3.5f;
    [Tooltip("Height of the vehicle for obstacle avoidance")]
    [SerializeField]
    private float height = 2.0f;
    [Tooltip("Max speed of the vehicle")]
    [SerializeField]
    private float maxSpeed = 30f;
    /// <summary>
    /// Move turns toward the agent only at or above this speed; below it the vehicle slides
    /// straight at its destination.
    /// </summary>
    [Tooltip("Min movement speed till the vehicle starts looking at its target.")]
    [SerializeField]
    private float minSpeedToStartRotating = 5f;
    [Tooltip("Rotation speed of the vehicle")]
    [SerializeField]
    private float angularSpeed = 300f;
    /// <summary>
    /// Peak value in Move, reached when the destination is at least
    /// TargetDistanceForFullAcceleration away; nearer targets scale it down linearly.
    /// </summary>
    [Tooltip("Acceleration")]
    [SerializeField]
    private float acceleration = 100f;
    /// <summary>
    /// Used as a per-second blend rate: each step multiplies speed by about one minus this times
    /// the step time. The sound helper fades pitch and volume at the same rate.
    /// </summary>
    [Tooltip("Decceleration")]
    [SerializeField]
    private float decceleration = 5f;
    [Tooltip("The player's finger min distance from the vehicle to fully accelerate")]
    [SerializeField]
    private float targetDistanceForFullAcceleration = 50f;
    /// <summary>
    /// The navigation agent ignores targets this close to the vehicle, and SetAgentTarget then
    /// returns false.
    /// </summary>
    [Tooltip("How far the player's finger should be from the vehicle to move.")]
    [SerializeField]
    private float minTargetDistanceFromVehicle = 4.5f;
    /// <summary>
    /// While driving forward, the agent is held between this value and the next one from the
    /// vehicle; with 1 and 2, an agent 3.5 away is pulled back to 2.
    /// </summary>
    [Tooltip("How far ahead should the agent at least be from the vehicle.")]
    [SerializeField]
    private float minAgentDistanceAheadOfVehicle = 1f;
    [Tooltip("The maximum distance the agent can get ahead from the vehicle.")]
    [SerializeField]
    private float maxAgentDistanceAheadOfVehicle = 2f;
    /// <summary>
    /// While reversing, the agent is held at exactly this distance rather than clamped to a range.
    /// </summary>
    [Tooltip("The maximum distance the agent can get behind the vehicle.")]
    [SerializeField]
    private float maxAgentDistanceBehindVehicle = 7f;
    /// <summary>
    /// A destination inside this radius and more than 120 degrees off the vehicle's forward makes
    /// the vehicle reverse.
    /// </summary>
    [Tooltip("The radius the player's finger can touch behind the vehicle for reversing.")]
    [SerializeField]
    private float reversingRadius = 10f;

    public float Radius { get { return radius; } }
    public float Height { get { return height; } }
    public float BaseOffset { get { return baseOffset; } }
    public float MaxSpeed { get { return maxSpeed; } }
    public float MinSpeedToStartRotating { get { return minSpeedToStartRotating; } }
    public float AngularSpeed { get { return angularSpeed; } }
    public float Acceleration { get { return acceleration; } }
    public float Decceleration { get { return decceleration; } }
    public float TargetDistanceForFullAcceleration { get { return targetDistanceForFullAcceleration; } }
    public float MinTargetDistanceFromVehicle { get { return minTargetDistanceFromVehicle; } }
    public float MinAgentDistanceAheadOfVehicle { get { return minAgentDistanceAheadOfVehicle; } }
    public float MaxAgentDistanceAheadOfVehicle { get { return maxAgentDistanceAheadOfVehicle; } }
    public float MaxAgentDistanceBehindVehicle { get { return maxAgentDistanceBehindVehicle; } }
    public float ReversingRadius { get { return reversingRadius; } }
}
