/*
 * Deactivates its GameObject lifeTime seconds after each enable, using InvokeHelper. It keeps the
 * returned enumerator so that a disable or destroy before the timer ends cancels the pending call.
 */
using UnityEngine;
using System.Collections;

public class AutoDisable : MonoBehaviour
{
	public float lifeTime	= 5.0f;
	[SerializeField] private bool invokeOnEnable 		= true; 
	private IEnumerator disableEnumerator 				= null;

	private void OnEnable ()
	{
		if (invokeOnEnable)
		{
			disableEnumerator = InvokeHelper.Invoke (DoDisable, lifeTime);
		}
	}

	private void OnDestroy ()
	{
		InvokeHelper.CancelInvoke (disableEnumerator);
	}

	private void OnDisable ()
	{
		InvokeHelper.CancelInvoke (disableEnumerator);
	}

	private void DoDisable ()
	{
		gameObject.SetActive (false);
	}
}
