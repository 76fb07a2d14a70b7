/*
 * Scrolls a conveyor belt by raising its material's vertical texture offset every frame in a
 * coroutine, and plays a belt sound while it moves. The isMoving flag makes repeated
 * MoveConveyorBelt or StopConveyorBelt calls do nothing. Initialise must run first, to store the
 * sound helper, create the coroutine and zero the offset. Because the referenced material is
 * changed in place, OnDestroy sets its offset back to zero.
 */
using System.Collections;
using UnityEngine;

public class TkConveyorBelt : MonoBehaviour
{
	[SerializeField]
	private Material converyorBeltMaterial;
	[SerializeField]
	private float conveyorBeltMoveSpeed = 1.3f;

	/// <summary>
	/// The same enumerator is reused across starts. StopCoroutine pauses it, and the next
	/// StartCoroutine resumes its endless loop.
	/// </summary>
	private IEnumerator converyorBeltEnumerator;
	private bool isMoving;

	protected TkSoundHelper machineSoundHelper;
	protected int soundID = -1;

	public void Initialise(TkSoundHelper soundHelper)
	{
		machineSoundHelper = soundHelper;
		converyorBeltEnumerator = OffsetConveyorBeltTexture();
		ResetConveyorBeltOffset();
	}

	protected virtual void OnDestroy()
	{
		StopConveyorBelt();
		ResetConveyorBeltOffset();
	}

	public void MoveConveyorBelt()
	{
		if (!isMoving)
		{
			isMoving = true;
			PlaySound();
			StartCoroutine(converyorBeltEnumerator);
		}
	}

	public void StopConveyorBelt()
	{
		if (isMoving)
		{
			if (converyorBeltEnumerator != null)
				StopCoroutine(converyorBeltEnumerator);
			StopSound();
			isMoving = false;
		}
	}

	private IEnumerator OffsetConveyorBeltTexture()
	{
		while(true)
		{
			float curYOffset = converyorBeltMaterial.mainTextureOffset.y;
			// Example: at 60 fps with speed 1.3, the offset grows by about 0.0217 per frame, which
			// is 1.3 per second. The x offset is forced to zero.
			float targetYOffset = curYOffset + (Time.deltaTime * conveyorBeltMoveSpeed);
			converyorBeltMaterial.mainTextureOffset = new Vector2(0, targetYOffset);
			yield return null;
		}
	}

	protected void ResetConveyorBeltOffset()
	{
		if (converyorBeltMaterial != null)
			converyorBeltMaterial.mainTextureOffset = Vector2.zero;
	}

	/// <summary>
	/// Virtual so that a subclass can choose its own clip. StopSound later uses soundID.
	/// </summary>
	protected virtual void PlaySound()
	{
		soundID = machineSoundHelper.PlaySound("sfx_conveyor_belt", transform.position);
	}

	private void StopSound()
	{
		machineSoundHelper.StopSound(soundID, 0.2f);
	}
}
