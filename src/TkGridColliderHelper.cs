/*
 * Turns the object's BoxCollider into a trigger covering the whole grid footprint. It forwards
 * enter and exit trigger events to assignable callbacks, but only after Initialise has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TkGridColliderHelper : MonoBehaviour
{
	public Action<Collider> OnTriggerEnterAction;
	public Action<Collider> OnTriggerStayAction;
	public Action<Collider> OnTriggerExitAction;

	[SerializeField]
	private float colliderHeight = 30;

	private bool isInitialised;
	private BoxCollider gridCollider;
	private TkTileIndex gridSize;
	private Vector2 tileSize;

	public void Initialise (Vector3 centerPos, TkTileIndex gridSize, Vector2 tileSize)
	{
		isInitialised = true;
		this.gridCollider = GetComponent<BoxCollider>();
		this.gridSize = gridSize;
		this.tileSize = tileSize;
		SetupGridCollider(centerPos);
	}

	private void SetupGridCollider(Vector3 center)
	{
		gridCollider.isTrigger = true;
		// For a grid of 5 rows and 4 lines of 2 by 2 tiles this gives a 10 x 30 x 8 box. Centring
		// it at half the height puts its bottom at local y 0.
		gridCollider.size = new Vector3(gridSize.Row * tileSize.x, colliderHeight, gridSize.Line * tileSize.y);
		gridCollider.center = new Vector3(center.x, colliderHeight * 0.5f, center.z);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (isInitialised && OnTriggerEnterAction != null)
		{
			OnTriggerEnterAction(other);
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
