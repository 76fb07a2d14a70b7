using UnityEngine;

/// <summary>
/// base class for vehicle's wheels
/// </summary>
public class TkVehicleWheels : MonoBehaviour
{
    #region protected

    /// <summary>
    /// vehicle animation player
    /// </summary>
    protected TkAnimationPlayer vehicleAnimationPlayer;

    /// <summary>
    /// has driving animation
    /// </summary>
    protected bool hasDrivingAnimation;

    /// <summary>
    /// simulated speed of the animation
    /// </summary>
    protected float currentWheelSpeed;

    /// <summary>
    /// simulated max speed of the animation
    /// </summary>
    protected float maxSpeed = 1.0f;

    #endregion protected

    /// <summary>
    /// initialises wheel class
    /// check if driving animation is available
    /// play that animation by default
    /// </summary>
    public virtual void Initialise(TkAnimationPlayer animationPlayer, float vehicleMaxSpeed)
    {
        vehicleAnimationPlayer = animationPlayer;
        maxSpeed = vehicleMaxSpeed;

        // Wheels only animate when the clip exists; every later speed change is skipped otherwise.
        hasDrivingAnimation = vehicleAnimationPlayer.HasAnimation("An_Vehicle_Driving");

        if (hasDrivingAnimation)
        {
            // Starts the clip at zero speed so the wheels stand still until the vehicle moves.
            AdjustAnimationSpeed(0.0f, false);
            PlayDrivingAnimation();
        }
    }

    /// <summary>
    /// updates wheel speed
    /// </summary>
    public virtual void UpdateWheels(float currentSpeed, bool isReversing)
    {
        AdjustAnimationSpeed(currentSpeed, isReversing);
    }

    /// <summary>
    /// adjusts wheel speed to match car speed
    /// </summary>
    protected void AdjustAnimationSpeed(float currentSpeed, bool isReversing)
    {
        if (hasDrivingAnimation)
        {
            // Speed is scaled by one hundredth of the max speed, e.g. max 10 and speed 5 gives
            // 0.5.
            float speedMultiplier = maxSpeed * 0.01f;
            currentWheelSpeed = currentSpeed * speedMultiplier;
            // Reversing plays the clip backwards by negating its speed.
            currentWheelSpeed = isReversing == false ? currentWheelSpeed : -currentWheelSpeed;
            // Kept within -1 and 1 so the clip never runs faster than normal in either direction.
            currentWheelSpeed = Mathf.Clamp(currentWheelSpeed, -1.0f, 1.0f);

            UpdateWheelVisuals(isReversing);
        }
    }

    /// <summary>
    /// updates wheel's visuals on the vehicle
    /// </summary>
    /// <param name="isReversing"></param>
    protected virtual void UpdateWheelVisuals(bool isReversing)
    {
        vehicleAnimationPlayer.ChangeAnimationSpeed("An_Vehicle_Driving", currentWheelSpeed);
    }

    /// <summary>
    /// play driving animation
    /// </summary>
    protected void PlayDrivingAnimation()
    {
        vehicleAnimationPlayer.Play("An_Vehicle_Driving");
    }
}
