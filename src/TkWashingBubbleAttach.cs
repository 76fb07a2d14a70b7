/*
 * Shows looping bubble particles at each attach point. The first ShowBubbles creates one bubble
 * from the prefab per point, and later calls restart those same instances. HideBubbles only turns
 * looping off, so running particles finish their cycle instead of vanishing. The isShowingBubble
 * flag makes repeated show or hide calls do nothing.
 */
using UnityEngine;

public class TkWashingBubbleAttach : MonoBehaviour
{
	[SerializeField]
	private GameObject bubbleParticle;

	[SerializeField]
	private Transform[] attachPoints;

	private bool isShowingBubble;

	private bool hasGeneratedBubble;

	public void ShowBubbles()
	{
		if (isShowingBubble)
		{
			return;
		}
		isShowingBubble = true;
		if (!hasGeneratedBubble)
		{
			GenerateBubbles();
		}
		else
		{
			PlayBubbles();
		}
	}

	public void HideBubbles()
	{
		if (!isShowingBubble)
		{
			return;
		}
		isShowingBubble = false;
		FadeParticles();
	}

	private void GenerateBubbles()
	{
		for (int i = 0; i < attachPoints.Length; i++)
		{
			GenerateBubble(attachPoints[i]);
		}
		hasGeneratedBubble = true;
	}

	private void PlayBubbles()
	{
		for (int i = 0; i < attachPoints.Length; i++)
		{
			// Takes child 0 of each point as the bubble, the child GenerateBubble attached there.
			Transform bubble = attachPoints[i].GetChild(0);
			ParticleSystem particle = bubble.GetComponent<ParticleSystem>();
			particle.loop = true;
			particle.Play();
		}
	}

	private void FadeParticles()
	{
		for (int i = 0; i < attachPoints.Length; i++)
		{
			Transform bubble = attachPoints[i].GetChild(0);
			ParticleSystem particle = bubble.GetComponent<ParticleSystem>();
			// Particles already emitted keep playing until their lifetime ends.
			particle.loop = false;
		}
	}

	private void GenerateBubble(Transform attachPoint)
	{
		GameObject bubble = Instantiate(bubbleParticle);
		// Passing false keeps the prefab's local position, rotation and scale relative to the
		// attach point instead of keeping its world placement.
		bubble.transform.SetParent(attachPoint, false);
		ParticleSystem particle = bubble.GetComponent<ParticleSystem>();
		particle.Play();
	}
}
