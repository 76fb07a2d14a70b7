/*
 * Lists easing curves for tweens. LinearNone is 0 and each later member counts up by one, so
 * inserting a member shifts every later value and changes what previously stored numbers mean.
 */
using UnityEngine.UI;


namespace DRATEREX.Base.Tween
{
	public enum DPTweenEaseType
	{
		LinearNone = 0,
		LinearEaseIn,
		LinearEaseOut,
		LinearEaseInOut,
		BounceIn,
		BounceOut,
		BounceInOut,
		BackIn,
		BackOut,
		BackInOut,
		CircularIn,
		CircularOut,
		CircularInOut,
		CubicIn,
		CubicOut,
		CubicInOut,
		ElasticIn,
		ElasticOut,
		ElasticInOut,
		ExpoIn,
		ExpoOut,
		ExpoInOut,
		QuadIn,
		QuadOut,
		QuadInOut,
		QuartIn,
		QuartOut,
		QuartInOut,
		QuintIn,
		QuintOut,
		QuintInOut,
		SineIn,
		SineOut,
		SineInOut,
		StrongIn,
		StrongOut,
		StrongInOut
	}
}
