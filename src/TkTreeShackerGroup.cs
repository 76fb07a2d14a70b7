/*
 * Shakes the scale of a set of trees whenever a collider on the vehicle trigger layer enters this
 * box trigger. Awake moves this object to the general trigger layer, marks it and every child
 * non-static, and records each tree's starting scale. Each entry kills running shakes and restores
 * the recorded scales before starting new ones, so repeated hits never add up into lasting
 * distortion.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

#pragma warning disable 0649
[RequireComponent(typeof(BoxCollider))]
public class TkTreeShackerGroup : MonoBehaviour
{
	[SerializeField]
	private Transform[] trees;

	private Vector3[] originalTreeScales;
	private List<Tween> tweens = new List<Tween>();

	#region Unity Methods

	private void Awake()
	{
		InitialiseLayer();
		InitialiseStatic();
		InitialiseOriginalScales();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (IsVehicleTrigger(other))
		{
			Debug.Log("IsVehicleTrigger");
			// Order matters: shakes are killed and scales restored first, so each new shake starts
			// from the original scale.
			ClearTweens();
			ResetTrees(trees);
			ShakeTrees(trees);
		}
		else
		{
			Debug.Log("Not IsVehicleTrigger");
		}
	}

	private void OnDestroy()
	{
		ClearTweens();
	}
	#endregion

	#region Main Methods
	private void ClearTweens()
	{
		for (int i = 0; i < tweens.Count; i++)
		{
			tweens[i].Kill();
		}

		tweens.Clear();
	}

	private void ShakeTrees(Transform[] trees)
	{
		for (int i = 0; i < this.trees.Length; i++)
		{
			ShakeTree(trees[i]);
		}
	}

	private void ResetTrees(Transform[] trees)
	{
		for (int i = 0; i < trees.Length; i++)
		{
			ResetTree(trees[i], i);
		}
	}
	
	private void ShakeTree(Transform tree)
	{
		// Shakes for 0.5 s with strength 0.3. The tween is stored so ClearTweens can stop it on
		// the next entry or on destroy.
		tweens.Add(tree.DOShakeScale(0.5f, 0.3f));
	}

	private void ResetTree(Transform tree, int treeIdx)
	{
		tree.localScale = originalTreeScales[treeIdx];
	}

	private bool IsVehicleTrigger(Collider other)
	{
		return (1 << other.gameObject.layer) == (int) TKLayer.VehicleTriggerCol;
	}
	#endregion

	#region Helper Methods

	private void InitialiseOriginalScales()
	{
		// Indexed in the same order as trees, so ResetTree can look up a scale by position. Awake
		// must run before any trigger fires.
		originalTreeScales = new Vector3[trees.Length];

		for (int i = 0; i < originalTreeScales.Length; i++)
		{
			originalTreeScales[i] = trees[i].localScale;
		}
	}
	private void InitialiseLayer()
	{
		TKLayer.SetLayer(gameObject, TKLayer.GeneralTrigger);
	}

	private void InitialiseStatic()
	{
		SetStaticRecursely(gameObject, false);
	}

	/// <summary>
	/// Walks depth-first through every descendant, giving each one the same flag.
	/// </summary>
	private void SetStaticRecursely(GameObject obj, bool isStatic)
	{
		obj.isStatic = isStatic;
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			SetStaticRecursely(obj.transform.GetChild(i).gameObject, isStatic);
		}
	}
	#endregion
}
