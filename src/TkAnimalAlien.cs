/*
 * Alien variant of TkAnimalBase: after base initialisation it replaces the FSM helper with the
 * alien one, points its truck trigger back at itself, stops its nav agent, and routes truck
 * entries to the FSM.
 */
using UnityEngine;

public class TkAnimalAlien : TkAnimalBase
{
    private TKAlienTruckColliderTrigger alienTruckColliderTrigger;

    public override void Initialise( TkSoundHelper soundPlayerHelper )
    {
        base.Initialise( soundPlayerHelper );
        alienTruckColliderTrigger = GetComponent<TKAlienTruckColliderTrigger>();
        animalFsmHelper = new TkAlienFSMHelper( this );
        alienTruckColliderTrigger.Initialise( this );
        AnimalNavMeshHelper.ToggleStopAgent( true );
    }

    public void OnTruckEnterCollider()
    {
        TkAlienFSMHelper alienFSMHelper = animalFsmHelper as TkAlienFSMHelper;
        alienFSMHelper.OnTruckEnterCollider();
    }
}
