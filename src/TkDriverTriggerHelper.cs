/*
 * Tracks animals whose trigger colliders are inside the driver's trigger volume and reacts when
 * they enter. If the driver's vehicle is active, every tracked animal is sent to its next target.
 * Otherwise the entering animal may greet the driver. The side the animal stands on then raises
 * OnGreetLeftAction or OnGreetRightAction, which TkDriver turns into wave clips.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TkDriverTriggerHelper : MonoBehaviour 
{
	private bool							bInitialised;
	private TkDriver						driver;
	/// <summary>
	/// Holds each animal at most once: added on enter, removed on exit.
	/// </summary>
	private List<TkAnimalBase>				animalsAroundVehicle = new List<TkAnimalBase>();

	public Action	OnGreetLeftAction;
	public Action	OnGreetRightAction;
	
	public void Initialise (TkDriver driver) 
	{
		bInitialised = true;
		this.driver = driver;
	}

	public void AllAnimalsRunToNextPoint () 
	{
		for (int i = 0; i < animalsAroundVehicle.Count; i++) 
		{
			if (animalsAroundVehicle[i] != null) 
			{
				// The GotoTarget transition carries no payload, hence the null argument.
				animalsAroundVehicle[i].AnimalFsmHelper.FsmSystem.PerformTransition<object>((int)TkAnimalTransitionType.GotoTarget , null);
			}
		}
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (bInitialised) 
		{
			TkAnimalBase animal = null;
			
			if (DetectIfAnimalTriggered(other,out animal)) 
			{
				TryAddAnimal(animal);

				if (driver.IsDriverVehicleActived()) 
				{
					AllAnimalsRunToNextPoint();
				}
				else 
				{
					AnimalGreetToDriver(animal);
				}
			}				
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (bInitialised) 
		{
			TkAnimalBase animal = null;
			
			if (DetectIfAnimalTriggered(other,out animal)) 
			{
				TryRemoveAnimal(animal);
			}				
		}
	}

	private void AnimalGreetToDriver (TkAnimalBase animal)
	{
		if (animal != null && animal.AnimalFsmHelper != null && animal.CanGreet()) 
		{
			animal.AnimalFsmHelper.FsmSystem.PerformTransition<TkDriver>((int)TkAnimalTransitionType.Greet , driver);
			CalculateGreetDirection(animal);
		}
	}
	
	private bool TryAddAnimal (TkAnimalBase animal)
	{
		bool result = false;
		
		if (!animalsAroundVehicle.Contains(animal)) 
		{
			animalsAroundVehicle.Add(animal);
			result = true;
		}
		
		return result;
	}
	
	private bool TryRemoveAnimal (TkAnimalBase animal)
	{
		bool result = false;
		
		if (animalsAroundVehicle.Contains(animal)) 
		{
			animalsAroundVehicle.Remove(animal);
			result = true;
		}
		
		return result;
	}

	private bool DetectIfAnimalTriggered (Collider	other , out TkAnimalBase animal)
	{
		animal = null;
		
		// Treats the object's layer as a single-bit mask and compares it with
		// TKLayer.AnimalTriggerCol. It matches only when that enum value is exactly this layer's
		// bit.
		if ( (1<<other.gameObject.layer ) == (int)TKLayer.AnimalTriggerCol) 
		{
			animal = other.GetComponent<TkAnimalBase>();				
		}
		
		return animal != null;
	}
	
	private void CalculateGreetDirection (TkAnimalBase targetAnimal)
	{
		Vector3 dir = targetAnimal.transform.position - driver.transform.position;
		dir.y = 0;
		Vector3 forward = driver.transform.forward;
		forward.y = 0;
		// The y component of forward × dir is zero or positive for an animal on the right (or
		// directly ahead or behind). Example: forward (0,0,1) and dir (1,0,0) give y = 1, so the
		// animal counts as on the right.
		bool isRight = (Vector3.Cross(forward ,dir).y >= 0);
		
		if (isRight) 
		{
			// Both actions are subscribed by TkDriver.Initialise.
			OnGreetRightAction.Invoke();
		}
		else 
		{
			OnGreetLeftAction.Invoke();
		}
	}
}
