/*
 * Pops the machine screen in or out by tweening its mesh scale to one or to zero over scaleSpeed
 * seconds. Any running scale tween is killed first, so two tweens never fight over the scale.
 */
using DG.Tweening;
using UnityEngine;

public class TkBlockSpawningMachineScreen : MonoBehaviour
{
	[SerializeField]
	private Transform screenMesh;
	[SerializeField]
	private float scaleSpeed = 0.1f;

	private Tween scaleTween;

	private void OnDestroy()
	{
		KillTween();
	}

	public void ShowScreen()
	{
		KillTween();
		scaleTween = screenMesh.DOScale(Vector3.one, scaleSpeed);
	}

	public void HideScreen()
	{
		KillTween();
		scaleTween = screenMesh.DOScale(Vector3.zero, scaleSpeed);
	}

	public void KillTween()
	{
		TkUtils.KillTween(scaleTween);
	}
}
