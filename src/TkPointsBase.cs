/*
 * Waypoint component holding its area type, its leave-area settings and its arrival animation.
 */
using UnityEngine;

public class TkPointsBase : MonoBehaviour 
{
	[SerializeField]
	private TkPointType 		pointType;

	[SerializeField]
	private TkNextPointsInfo	gotoOtherArea;

	[SerializeField]
	private TkPointAnimation	pointAnimation;
	
	/// <summary>
	/// Set by TkWayPointsManager.TryFindPointToCheer to reserve this point; hidden in the
	/// inspector.
	/// </summary>
	[HideInInspector]
	public bool 				IsOccupied;

    #region Properties
	public TkPointType PointType {
		get {
			return pointType;
		}
	}
	
	public TkNextPointsInfo GotoOtherArea {
		get {
			return gotoOtherArea;
		}
	}
	
	public TkPointAnimation PointAnimation {
		get {
			return pointAnimation;
		}
	}
    #endregion
}
