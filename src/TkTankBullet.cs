/*
 * Runs a tank shell's life cycle. Fire places the shell at a given transform's position and
 * rotation, gives it a random tint and a forward velocity change, and starts its sound and
 * particles. It explodes on a hit, reported by a child collision helper or a destructible, or
 * after travelling maxTravelDistance, and its colliders are widened to an explosion radius first.
 * After disableOnCollisionDelay it restores the default radii and deactivates, so the same object
 * can be fired again. TkTankBulletCollisionHelper watches a non-trigger sphere, reports hits
 * through OnCollided and snaps back to its starting local position after each report.
 */
using UnityEngine;
using System;
using System.Collections;

public class TkTankBullet : TkWreckingObject
{
    

    [SerializeField]
    private TkTankBulletCollisionHelper collisionHelper;
    [SerializeField]
    private TkSoundHelper soundHelper;
    [SerializeField]
    private GameObject bulletObject;

    [SerializeField]
    private float maxTravelDistance = 30;
    [SerializeField]
    private float speed = 100;
    [SerializeField]
    private float disableOnCollisionDelay = 0.1f;

    [SerializeField]
    private float colliderRadiusOnCollision = 4f;
    [SerializeField]
    private float colliderRadiusOnMiss = 7f;
    /// <summary>
    /// Replaced by the collider's actual radius in Initialise; DisableBullet restores this value
    /// after an explosion.
    /// </summary>
    private float defaultColldierRadius = 2f;
    
    [SerializeField]
    private Color[] bulletColors;
    [SerializeField]
    private Material bulletMaterial;

    private TkTankGun gun;
    private Rigidbody bulletRigidbody;
    private SphereCollider bulletCollider;
    private IEnumerator disableEnumerator;
    private int soundId = -1;
    private bool isShot;
    /// <summary>
    /// Cleared by Explode so that further collision reports from the helper are ignored until the
    /// next Fire.
    /// </summary>
    private bool listenForCollision = true;
    public bool IsShot { get { return isShot; } }

    private Vector3 firedPosition;
    private Vector3 explosionPosition;
    private readonly string bulletSoundName = string.Empty;
    private readonly string shaderColorProperty = "_TintColor";

    public void Initialise(TkTankGun tankGun)
    {
        base.Initialise();

        this.gun = tankGun;
        wreckingObjectType = TkWreckingObjectType.Tank_Bullet;
        this.bulletRigidbody = GetComponent<Rigidbody>();
        this.bulletCollider = GetComponent<SphereCollider>();
        this.defaultColldierRadius = this.bulletCollider.radius;

        this.soundHelper.Initialise();
        // The collider and the visual start disabled, and Fire enables them.
        this.bulletCollider.enabled = false;
        this.bulletObject.SetActive(false);

        this.collisionHelper.Initialise();
        this.collisionHelper.OnCollided += OnBulletCollided;
    }

    private void OnDestroy()
    {
        if (this.disableEnumerator != null)
            InvokeHelper.CancelInvoke(this.disableEnumerator);

        this.collisionHelper.OnCollided -= OnBulletCollided;
    }

    private void Update()
    {
        if (!this.isShot)
            return;

        // Miss case: with the default maxTravelDistance of 30, a shell 30 units from where it was
        // fired explodes with the larger miss radius and the no-hit particle.
        bool travelledMaxDistance = Vector3.Distance(this.firedPosition, this.transform.position) >= this.maxTravelDistance;
        if (travelledMaxDistance)
        {
            bulletCollider.radius = this.colliderRadiusOnMiss;
           this.collisionHelper.ToggleColliderExplosionSize( this.colliderRadiusOnMiss);
            this.explosionPosition = this.transform.position;
            Explode(TkParticleEnum.Vehicle_Tank_Explosion_No_Hit);
        }
    }

    private void RepositionBullet(Transform newParent)
    {
        this.bulletRigidbody.velocity = Vector3.zero;

        // Parenting and then zeroing the local position and angles copies the given transform's
        // world pose; unparenting afterwards lets the shell fly freely.
        this.transform.parent = newParent;
        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;

        this.transform.parent = null;
    }

    public void Fire(Transform newParent)
    {
        RepositionBullet(newParent);
        this.gameObject.SetActive(true);
        // Picks one of bulletColors at random; Random.Range with int bounds excludes the upper
        // bound, so any index it returns is valid.
        this.bulletMaterial.SetColor(this.shaderColorProperty, this.bulletColors[UnityEngine.Random.Range(0, this.bulletColors.Length)]);
        this.bulletObject.SetActive(true);
        this.bulletCollider.enabled = true;

        this.firedPosition = this.transform.position;
        // VelocityChange ignores mass, and velocity was zeroed in RepositionBullet, so the shell
        // moves forward at speed units per second at once.
        this.bulletRigidbody.AddForce(this.transform.forward * this.speed, ForceMode.VelocityChange);
        this.isShot = true;
        this.listenForCollision = true;

        this.soundId = this.soundHelper.PlaySound(this.bulletSoundName, this.transform.position);
        this.gun.ParticleHelper.Play(TkParticleEnum.Vehicle_Tank_Bullet);        
        this.gun.ParticleHelper.Play(TkParticleEnum.Vehicle_Tank_Muzzle);
    }

    /// <summary>
    /// A destructible hit explodes the shell whatever the state of listenForCollision.
    /// </summary>
    public override void EnteredDestructible()
    {    
        OnCollisionAction();
    }

    private void OnBulletCollided(Vector3 point)
    {
        if (listenForCollision)
            OnCollisionAction();
    }

    private void OnCollisionAction()
    {
        bulletCollider.radius = this.colliderRadiusOnCollision;
        this.collisionHelper.ToggleColliderExplosionSize(this.colliderRadiusOnCollision);
        this.explosionPosition = this.transform.position;

        Explode();
    }

    /// <summary>
    /// Stops motion, effects and collision listening at once, but the collider stays enabled at its
    /// enlarged radius until DisableBullet runs.
    /// </summary>
    private void Explode(TkParticleEnum explosionEnum = TkParticleEnum.Vehicle_Tank_Explosion)
    {
        isShot = false;
        listenForCollision = false;
        bulletObject.SetActive(false);
        soundHelper.StopSound(this.soundId);
        gun.ParticleHelper.Stop(TkParticleEnum.Vehicle_Tank_Bullet);
        TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(explosionEnum, this.explosionPosition);
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_tank_explosion", this.explosionPosition);
        bulletRigidbody.velocity = Vector3.zero;
        this.bulletRigidbody.Sleep();

        // The handle is kept so OnDestroy can cancel a pending disable.
        this.disableEnumerator = InvokeHelper.Invoke(DisableBullet, disableOnCollisionDelay);
        if (this.OnBulletExploded != null)
        {
            this.OnBulletExploded.Invoke();
        }
    }

    private void DisableBullet()
    {
        this.bulletCollider.enabled = false;
        this.bulletCollider.radius = this.defaultColldierRadius;
        this.collisionHelper.ResetRadius();
        this.gameObject.SetActive(false);
    }

    public Action OnBulletExploded;
}

[RequireComponent(typeof(SphereCollider))]
public class TkTankBulletCollisionHelper : MonoBehaviour
{

    public Action<Vector3> OnCollided;
    private Vector3 defaultPos = Vector3.zero;
    private float defaultRadius;
    private SphereCollider nonTriggerCollider;
    private Rigidbody rb;
    /// <summary>
    /// True while the collider is enlarged; it stops vehicle trigger entries from being reported.
    /// </summary>
    private bool usingExplosionSize;

    public void Initialise()
    {
        // Takes the last non-trigger sphere on the object and skips trigger spheres.
        foreach (var collider in GetComponents<SphereCollider>())
        {
            if (!collider.isTrigger)
            {
                nonTriggerCollider = collider;
            }
        }

        rb = GetComponent<Rigidbody>();
        defaultRadius = nonTriggerCollider.radius;
        defaultPos = transform.localPosition;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Builds a layer bitmask to compare against the vehicle trigger layer value.
        int otherLayer = 1 << other.gameObject.layer;
        
        if (!usingExplosionSize && otherLayer == (int)TKLayer.VehicleTriggerCol && other.gameObject.GetComponent<TkVehicle>() != null)
        {            
            Debug.Log(other.gameObject.name);
            OnCollision(other.transform.position);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (OnCollided != null)
        { 
            // Only the first contact point is reported.
            OnCollision(collision.contacts[0].point);
        }
    }

    private void OnCollision(Vector3 collisionPoint)
    {
        if (OnCollided != null)
        {
            OnCollided(collisionPoint);
            // Moves the rigidbody back to its starting local position, converted to world space
            // through the parent when there is one.
            rb.position = transform.parent != null ? transform.parent.TransformPoint(this.defaultPos) : this.defaultPos;
        }
    }

    /// <summary>
    /// Resizes only the non-trigger sphere; TkTankBullet resizes its own collider separately.
    /// </summary>
    public void ToggleColliderExplosionSize(float radius)
    {
        this.usingExplosionSize = true;
        nonTriggerCollider.radius = radius;
    }

    public void ResetRadius()
    {
        this.usingExplosionSize = false;
        this.nonTriggerCollider.radius = this.defaultRadius;
    }
}
