/*
 * Forwards trigger entries from objects whose layer bit equals the truck-collidible mask to the
 * alien given to Initialise.
 */
using UnityEngine;

public class TKAlienTruckColliderTrigger : MonoBehaviour
{
  private TkAnimalAlien alien;

    void OnTriggerEnter( Collider other )
    {
        if ( 1 << other.gameObject.layer == (int)TKLayer.TruckCollidible )
        {
            alien.OnTruckEnterCollider();
        }
    }

    public void Initialise( TkAnimalAlien alien )
    {
        this.alien = alien;
    }
}
