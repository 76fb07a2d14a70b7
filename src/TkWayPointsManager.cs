/*
 * Indexes the TkPointsBase children of this object by point type and answers random or first-free
 * point queries. Initialise must run first: it collects the children and builds
 * wayPointsDictionary. The dictionary has an entry only for types with at least one point, and
 * those types are also recorded in existPointTypeList. Queries copy these lists before removing
 * candidates, so a lookup never changes the stored lists. TryFindPointToCheer's IsOccupied flag is
 * the only state a query changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TkWayPointsManager : MonoBehaviour 
{
	//-------------------------------  Private Variables -------------------------------
	private TkPointsBase[]					pointsArray;
	/// <summary>
	/// Types that have at least one point, in bit order; used to choose a different area.
	/// </summary>
	private List<TkPointType>				existPointTypeList = new List<TkPointType>();
	
	//------------------------------- Public Variables -------------------------------
    #region Properties
	public Dictionary<TkPointType , List<TkPointsBase>> WayPointsDictionary {
		get {
			return wayPointsDictionary;
		}
	}
	#endregion
	private Dictionary<TkPointType , List<TkPointsBase>>	wayPointsDictionary = new Dictionary<TkPointType, List<TkPointsBase>>();
	
	//------------------------------- Public function -------------------------------
	public void Initialise ()
	{
		pointsArray = GetComponentsInChildren<TkPointsBase>();
		
		SetupPointsDictionary();
	}
	
	private void SetupPointsDictionary ()
	{
		// The loop treats TkPointType as flags: with N enum values it tries the N-1 single-bit
		// values from 1<<0 to 1<<(N-2). Example: five values give 1, 2, 4 and 8. A point whose
		// type is any other value is never indexed.
		int pointNum = System.Enum.GetValues(typeof(TkPointType)).Length;
		TkPointType currentPointType = TkPointType.None;
		
		for (int i = 0; i < pointNum-1; i++) 
		{
			currentPointType = (TkPointType)(1<<i);
			List<TkPointsBase>	tempPoints= new List<TkPointsBase>();

			for (int k = 0; k < pointsArray.Length; k++) 
			{
				if (pointsArray[k].PointType == currentPointType ) 
				{
					tempPoints.Add(pointsArray[k]);
				}
			}

			// Types without points get no key, so lookups for them fail at ContainsKey.
			if (tempPoints.Count > 0) 
			{
				wayPointsDictionary.Add(currentPointType , tempPoints);
				existPointTypeList.Add(currentPointType);
			}
		}
	}
	
	/// <summary>
	/// Tries to find point in certain type randomly. if currentpoint isn't null , it will remove currentpoint in list.
	/// </summary>
	/// <returns><c>true</c>, if a point was found, <c>false</c> otherwise.</returns>
	/// <param name="pointType">Point type.</param>
	/// <param name="point">Point.</param>
	/// <param name="currentPoint">Current point.</param>
	public bool TryFindPointInCertainTypeRandomly (TkPointType pointType , out TkPointsBase point , TkPointsBase currentPoint = null)
	{
		int randomIndex = -1;
		point = null;
		
		if (wayPointsDictionary.ContainsKey(pointType)) 
		{
			// Copies the list so that removing currentPoint leaves the stored list intact.
			List<TkPointsBase> tempList = new List<TkPointsBase>(wayPointsDictionary[pointType]);
			
			if (currentPoint != null && tempList.Contains(currentPoint)) 
			{
				tempList.Remove(currentPoint);
			}

			int num = tempList.Count;

			if (num > 0) 
			{
				// A random value in [0, 10000) reduced modulo num. Example: num 3 and a draw of 7
				// give index 1.
				randomIndex = UnityEngine.Random.Range(0 , 10000)%num;
				point = tempList[randomIndex];
			}
		}
		
		return point!=null;
	}

	public bool TryFindPointToCheer (out TkPointsBase point)
	{
		point = null;
		// Cheer points always come from NextToBuildingArea, taking the first unoccupied one in
		// list order.
		TkPointType pointType = TkPointType.NextToBuildingArea;

		if (wayPointsDictionary.ContainsKey(pointType)) 
		{
			for (int i = 0; i < wayPointsDictionary[pointType].Count; i++) 
			{
				if (!wayPointsDictionary[pointType][i].IsOccupied) 
				{
					point = wayPointsDictionary[pointType][i];
					// Marking the point reserves it, so later calls return the next free one.
					point.IsOccupied = true;
					break;
				}
			}
		}

		return point != null;
	}
	
	/// <summary>
	/// Tries to find point in another type randomly.
	/// </summary>
	/// <returns><c>true</c>, if a point was found, <c>false</c> otherwise.</returns>
	/// <param name="currPointType">Curr point type.</param>
	/// <param name="point">Point.</param>
	public bool TryFindPointInOtherTypeRandomly (TkPointType currPointType , out TkPointsBase point)
	{
		point = null;
		int randomIndex = -1;
		TkPointType randomPointType = TkPointType.None;
		List<TkPointType> tempExistPointTypeList = new List<TkPointType>(existPointTypeList);
		
		// Dropping the current type means the pick lands in a different area whenever another type
		// has points.
		if (tempExistPointTypeList.Contains(currPointType)) 
		{
			tempExistPointTypeList.Remove(currPointType);
		}
		
		while (tempExistPointTypeList.Count > 0) 
		{
			randomIndex = UnityEngine.Random.Range(0 , 10000)%tempExistPointTypeList.Count;
			randomPointType = tempExistPointTypeList[randomIndex];
			
			TkPointsBase newPoint;

			if (TryFindPointInCertainTypeRandomly(randomPointType,out newPoint)) 
			{
				point = newPoint;
				break;
			}
			else 
			{
				// A type whose lookup fails is dropped and another is drawn, so the loop tries
				// each type at most once.
				tempExistPointTypeList.RemoveAt(randomIndex);
			}
		}

		return point!=null;
	}
}
