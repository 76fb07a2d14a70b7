/*
 * Destroys its own GameObject lifeTime seconds after Start, or after StartDestroyInvoke when
 * invokeOnStart is off. Calling StartDestroyInvoke again restarts the countdown.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
	public float lifeTime	= 5.0f;
	[SerializeField] private bool invokeOnStart 		= true; 

	private void Start ()
	{
		if (invokeOnStart)
		{
			Invoke ("DoDestroy", lifeTime);
		}
	}

	private void OnDestroy ()
	{
		CancelInvoke ("DoDestroy");
	}


    private void DoDestroy ()
	{
		Destroy (this.gameObject);
    }

	public void StartDestroyInvoke ()
	{
		// Cancelling first means repeated calls reset the timer instead of stacking several
		// destroy calls.
		CancelInvoke ("DoDestroy");
		Invoke ("DoDestroy", lifeTime);
	}
}
