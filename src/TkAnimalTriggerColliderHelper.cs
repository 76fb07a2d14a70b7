/*
 * On Initialise, turns this object's collider into a trigger; callers can then enable or disable
 * it.
 */
using UnityEngine;

public class TkAnimalTriggerColliderHelper : MonoBehaviour 
{
	private Collider			triggerCol;
	
	public void Initialise ()
	{
		triggerCol 			= GetComponent<Collider>();
		triggerCol.isTrigger = true;
	}
	
	public void ToggleTriggerCollider (bool on)
	{
		triggerCol.enabled = on;
	}
}
