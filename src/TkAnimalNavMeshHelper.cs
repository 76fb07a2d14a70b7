/*
 * Moves an animal's NavMeshAgent between waypoints that TkWayPointsManager supplies. Call
 * Initialise and SetWayPointsManager before anything else. FindNewTarget is the entry point. When
 * there is no current point, it picks a random point of currentPointType. Once the agent is within
 * the arrival threshold, it either hands the point's animation to the animal's FSM or moves on
 * through GotoOtherPoint. currentPoint and currentPointType carry the walk from one call to the
 * next, and each new pick within an area leaves out the point just reached.
 */
using UnityEngine;
using UnityEngine.AI;

public class TkAnimalNavMeshHelper : MonoBehaviour
{
	//------------------------ Private Variables -------------------
	private TkAnimalBase			animal;
	/// <summary>
	/// Agent speed captured in SetupNavMeshAgent; SetAgentSpeed(true) restores this value.
	/// </summary>
	private float					defaultAgentSpeed;
	private NavMeshAgent 			navMeshAgent;
	private TkWayPointsManager		wayPointsManager;
	private TkPointsBase			currentPoint;
	
	//------------------------ Serialised Variables -------------------
	[SerializeField] private float			navMeshAgentStopDistance = 3;
	[SerializeField] private TkPointType	currentPointType = TkPointType.None;
	
	//---------------- Properties ------------
	public TkPointType CurrentPointType {
		get {
			return currentPointType;
		}
	}
	
	/// <summary>
	/// Extra margin added to the stopping distance when IsArrivedDestination decides arrival.
	/// </summary>
	private float				findNewTargetOffest = 1.5f;
	
	public void Initialise(TkAnimalBase animal)
	{
		this.animal 	= animal;
		navMeshAgent	= GetComponent<NavMeshAgent>();
		
		SetupNavMeshAgent();	
	}
	
	public void SetWayPointsManager(TkWayPointsManager wayPointsManager)
	{
		this.wayPointsManager 	= wayPointsManager;
	}
	
	private void SetupNavMeshAgent()
	{
		navMeshAgent.stoppingDistance = navMeshAgentStopDistance;
		defaultAgentSpeed = navMeshAgent.speed;
	}
	
	private void WalkOnCurrentArea()
	{
		TkPointsBase point;
		
		// Passing currentPoint excludes it from the pick, so an area with only one point fails
		// here. In that case this only logs, and the agent keeps its old destination.
		if (wayPointsManager.TryFindPointInCertainTypeRandomly(currentPointType , out point, currentPoint)) 
		{
			currentPoint = point;
			navMeshAgent.SetDestination(currentPoint.transform.position);
			currentPointType = currentPoint.PointType;
		}
		else
		{
			Debug.Log("cannot find currentPointType=="+currentPointType);
		}
	}
	
	private void WalkToOtherArea()
	{
		TkPointsBase point;
		
		// Expects currentPoint to be set, which GotoOtherPoint checks before calling. If the
		// lookup for a specific target type fails, nothing changes.
		if (currentPoint.GotoOtherArea.SpecificTargetType != TkPointType.None) 
		{
			if (wayPointsManager.TryFindPointInCertainTypeRandomly(currentPoint.GotoOtherArea.SpecificTargetType , out point, currentPoint)) 
			{
				currentPoint = point;
				navMeshAgent.SetDestination(currentPoint.transform.position);
				// This records the new point's own type, as the branch below does.
				currentPointType = currentPoint.PointType;
			}
		}
		else if (wayPointsManager.TryFindPointInOtherTypeRandomly(currentPointType , out point)) 
		{
			// Reached when no specific target type is set. The manager picks a random point from
			// any other type that has points.
			currentPoint = point;
			navMeshAgent.SetDestination(currentPoint.transform.position);
			currentPointType = currentPoint.PointType;
		}
	}

	public void FindNewTarget () 
	{
		// Before the first walk, currentPoint is null, so the walk starts in the inspector's
		// currentPointType. While the agent is still travelling, repeated calls do nothing.
		if (currentPoint == null) 
		{
			WalkOnCurrentArea();
		}
		else if (IsArrivedDestination()) 
		{
			// A point with an animation passes control to the FSM with that animation as payload
			// instead of choosing the next point here.
			if (currentPoint.PointAnimation.AnimationName != TkAnimationAnimalNameEnum.None) 
			{
				animal.AnimalFsmHelper.FsmSystem.PerformTransition<TkPointAnimation>((int)TkAnimalTransitionType.DoPointAction , currentPoint.PointAnimation);

			}
			else
			{
				GotoOtherPoint();
			}

		}
	}

	public bool IsArrivedDestination (bool debug = false) 
	{
		bool result;

		// Example: with a stopping distance of 3, the agent counts as arrived once
		// remainingDistance is 4.5 or less.
		if (navMeshAgent.remainingDistance <= navMeshAgentStopDistance + findNewTargetOffest)
		{
			result = true;
		}
		else 
		{
			result = false;
		}
		
		return result;
	}

	public bool TryGotoCheerPoint (out TkPointsBase cheerPoint) 
	{
		// The manager marks the returned point as occupied, so later cheer lookups skip it.
		if (wayPointsManager.TryFindPointToCheer(out cheerPoint)) 
		{
			navMeshAgent.SetDestination(cheerPoint.transform.position);
		}
		
		return cheerPoint != null;
	}

	public void GotoOtherPoint () 
	{
		if (currentPoint != null && currentPoint.GotoOtherArea.IsGotoOtherArea) 
		{
			WalkToOtherArea();
		}
		else WalkOnCurrentArea();
	}
	
	public void ToggleStopAgent (bool on) 
	{
		navMeshAgent.isStopped = on;
	}
	
	public void SetAgentSpeed (bool isDefault , float speed = 0) 
	{
		// With isDefault false and no speed argument, the speed becomes 0.
		navMeshAgent.speed = isDefault ? this.defaultAgentSpeed : speed;
	}
}
