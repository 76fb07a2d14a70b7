/*
 * Per-point settings for whether an animal leaves the area, and to which type.
 */
using UnityEngine;

[System.Serializable]
public class TkNextPointsInfo 
{
	public bool			IsGotoOtherArea;
	public TkPointType	SpecificTargetType;
}
