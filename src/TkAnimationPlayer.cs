/*
 * Wraps a legacy Unity Animation component behind name-based calls, each of which does nothing
 * when no component was given. The start methods leave a clip alone while it is already playing,
 * so callers may request the same clip every frame without restarting it. Clip queries report a
 * missing clip through their return values.
 */
using UnityEngine;

public class TkAnimationPlayer
{
	protected Animation animation;

	public TkAnimationPlayer (Animation animation)
	{
		this.animation = animation;
	}

	public void SetAnimationLayer (string name, int layer)
	{
		if (animation != null)
		{
			animation [name].layer = layer;
		}
	}

	public void Play (string name)
	{
		if (animation != null && !animation.IsPlaying (name)) 
		{
			animation.Play (name);
		}
	}

	public bool IsPlaying (string name)
	{
		bool result = false;
		if (animation != null) 
		{
			result = animation.IsPlaying (name);
		}
		return result;
	}

	public void CrossFade (string name, float fadeLength)
	{
		if (animation != null && !animation.IsPlaying (name)) 
		{
			animation.CrossFade (name, fadeLength);
		}
	}

	/// <summary>
	/// Blend moves the clip's weight toward targetWeight over fadeLength seconds without stopping
	/// other playing clips.
	/// </summary>
	public void PlayBlend (string name, float targetWeight = 1.0f, float fadeLength = 0.3f)
	{
		if (animation != null && !animation.IsPlaying (name)) 
		{
			animation.Blend (name, targetWeight, fadeLength);
		}
	}

	/// <summary>
	/// Queues a cross-fade to the clip after the current animations finish, unless the clip is
	/// already playing.
	/// </summary>
	public void PlayQueued (string name)
	{
		if (animation != null && !animation.IsPlaying (name))
		{
			animation.CrossFadeQueued (name);
		}
	}

	public void ChangeAnimationSpeed (string name, float newSpeed)
	{
		if (animation != null)
		{
			animation [name].speed = newSpeed;
		}
	}

	public void Stop ()
	{
		if (animation != null)
		{
			animation.Stop ();
		}
	}

	public void Stop (string name)
	{
		if (animation != null && animation.IsPlaying (name))
		{
			animation.Stop (name);
		}
	}

	/// <summary>
	/// Gives -1 and false when there is no component or no clip with that name; otherwise gives the
	/// clip's length in seconds.
	/// </summary>
	public bool TryGetClipLength (string name, out float timeLength)
	{
		timeLength = -1.0f;
		if (animation != null)
		{
			AnimationClip clip = animation.GetClip (name);
			if (clip != null)
			{
				timeLength = clip.length;
				return true;
			}
		}
		return false;
	}

	public bool HasAnimation (string name)
	{
		return animation != null && animation.GetClip (name) != null;
	}
}
