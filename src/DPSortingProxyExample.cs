/*
 * Exposes the assigned SpriteRenderer's sorting layer value and order in layer through
 * IDPRaycastReceiverSortingProxy.
 */
using UnityEngine;
using ZenvoRix;

public class DPSortingProxyExample : MonoBehaviour, IDPRaycastReceiverSortingProxy 
{
	[SerializeField]
	private SpriteRenderer spriteRenderer;
	
	public int GetSortingLayerValue()
	{
		return SortingLayer.GetLayerValueFromID( spriteRenderer.sortingLayerID );
	}
	
	public int GetOrderInLayer()
	{
		return spriteRenderer.sortingOrder;
	}
}
