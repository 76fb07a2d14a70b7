/*
 * Football physics object that sets up its trigger helper and then reacts to its callbacks. A
 * vehicle hit kicks the ball away from the vehicle with a force scaled by the vehicle's speed.
 * Leaving the area moves the ball back to the reset point. Each physics step clamps velocity to
 * maxRbMagnitude, and each frame a detached shadow follows the rigidbody's position.
 */
using UnityEngine;

public class TkFootball_Ball : TkPhysicsObject
{
    [SerializeField] private float maxRbMagnitude = 20f;
    [SerializeField] private Transform shadowTransform;
    [SerializeField] private float maxBallY;
    [SerializeField] private ForceMode mode;

    private TkFootballTriggerHelper triggerHelper;
    private Transform resetPos;

    public void Initialise(GameObject playableFootballArea, Transform ballResetPos)
    {
        hitSoundName = "sfx_football_hit";
        base.Initialise();
        resetPos = ballResetPos;
        triggerHelper = GetComponentInChildren<TkFootballTriggerHelper>();
        triggerHelper.Initialise(playableFootballArea);
        triggerHelper.OnVehicleHitBall += OnVehicleHitBall;
        triggerHelper.OnBallExitFootballArea += ResetBall;

        if (shadowTransform != null)
        {
            // Unparented so the shadow takes only the position set in Update and none of the
            // ball's rotation.
            shadowTransform.parent = null;
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Initialised)
        {
            triggerHelper.OnVehicleHitBall -= OnVehicleHitBall;
            triggerHelper.OnBallExitFootballArea -= ResetBall;
        }
    }

    private void Update()
    {
        if (Initialised && shadowTransform != null)
        {
            shadowTransform.position = objRigidbody.position;
        }
    }

    protected override void FixedUpdate()
    {
        if (Initialised)
        {
            objRigidbody.velocity = Vector3.ClampMagnitude(objRigidbody.velocity, maxRbMagnitude);
        }
    }

    public GameObject BallTriggerObject()
    {
        return triggerHelper.gameObject;
    }

    private void OnVehicleHitBall(TkVehicle vehicle)
    {
        float vehicleSpeed = vehicle.VehicleController.GetCurrentSpeed();
        Vector3 dir;
        Vector3 ballToVehicleDir = objRigidbody.position - vehicle.transform.position;
        dir = ballToVehicleDir.normalized;
        dir.y = 0;

        // Speed as a percentage of max speed. For example, 15 out of a max of 30 gives 50; with
        // maxRbMagnitude 20, the force below is then 20 × 0.01 × 50 = 10.
        float velocityScale = (100f / vehicle.VehicleController.GetMaxSpeed()) * vehicleSpeed;
        Vector3 vectorDir = Vector3.up + dir;
        // The vertical part ends up as maxBallY whatever the up vector added, so only dir's
        // horizontal direction changes the kick's angle.
        vectorDir.y = maxBallY;

        float forceForBall = maxRbMagnitude * 0.01f * velocityScale;
        objRigidbody.AddForce(vectorDir * forceForBall, mode);
    }

    public void ResetBall()
    {
        TkEnvironmentManager.Instance.ShowParticleAt(TkParticleEnum.General_Poof, objRigidbody.position, 1,1);

        objRigidbody.velocity = Vector3.zero;
        objRigidbody.angularVelocity = Vector3.zero;
        objRigidbody.position = resetPos.position;
        TkEnvironmentManager.Instance.ShowParticleAt(TkParticleEnum.General_Poof, objRigidbody.position, 2, 2);
    }
}
