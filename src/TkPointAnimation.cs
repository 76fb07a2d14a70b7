/*
 * Animation an animal plays on reaching a waypoint, with a duration.
 */
using UnityEngine;

[System.Serializable]
public class TkPointAnimation
{
	public TkAnimationAnimalNameEnum	AnimationName;
	public float 						AnimtionDuration;
}
