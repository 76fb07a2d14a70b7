/*
 * Passes this object's trigger enter, stay and exit events on to whichever callbacks are assigned.
 * Events are dropped until Initialise has been called, and any callback left unassigned is
 * skipped.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TkBuildingCornerHelper : MonoBehaviour
{
	private bool isInitialised;

	public System.Action<Collider> OnTriggerEnterAction;
	public System.Action<Collider> OnTriggerStayAction;
	public System.Action<Collider> OnTriggerExitAction;

	public void Initialise()
	{
		isInitialised = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (isInitialised && OnTriggerEnterAction != null)
		{
			OnTriggerEnterAction(other);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (isInitialised && OnTriggerStayAction != null)
		{
			OnTriggerStayAction(other);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (isInitialised && OnTriggerExitAction != null)
		{
			OnTriggerExitAction(other);
		}
	}
}
