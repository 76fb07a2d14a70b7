/*
 * Vacuum trigger that collects vacuumable objects entering its collider and, while switched on,
 * pulls each of them toward destroyPos on every physics step. Objects that can be destroyed report
 * when they arrive. Each arrival destroys the object and counts toward a cube, and reaching
 * totalVacuumedObjectsPerCube arrivals spawns a square wall block of a random material into the
 * container. When the container reports full, the vacuum switches itself off, the container
 * rotates and the count restarts.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TkCleaningTruckVacuum : MonoBehaviour
{
	[SerializeField]
	private Transform destroyPos;

	[SerializeField]
	private float vacuumSpeed = 3f;

	[SerializeField]
	private int totalVacuumedObjectsPerCube = 3;

	private List<TkVacuumObject> objectsBeingSucked;

	private bool vacuumOn;

	private Collider vacuumTrigger;

	private TkCleaningTruckContainer container;

	private int currentVacuumedObjectsCount;

	public bool VacuumOn
	{
		get
		{
			return vacuumOn;
		}
	}

	public void Initialise(TkCleaningTruckContainer cleaningTruckContainer)
	{
		container = cleaningTruckContainer;
		container.OnContainerFull += OnContainerFull;
		objectsBeingSucked = new List<TkVacuumObject>();
		vacuumTrigger = GetComponent<Collider>();
	}

	public void ToggleVacuuming(bool on)
	{
		if (vacuumTrigger != null)
		{
			vacuumOn = on;
			// Turning the trigger off and on again makes Unity re-register objects already
			// overlapping it, so they can enter the list again.
			vacuumTrigger.enabled = false;
			vacuumTrigger.enabled = true;
		}
		if (!on)
		{
			objectsBeingSucked.Clear();
		}
	}

	private void OnDestroy()
	{
		container.OnContainerFull -= OnContainerFull;
		for (int i = 0; i < objectsBeingSucked.Count; i++)
		{
			objectsBeingSucked[i].OnReachedTargetPos -= OnObjectVacuumed;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Compares the single-bit mask of the object's layer with the enum value, so
		// VacuumableObject must be a one-layer mask.
		if ((1 << other.gameObject.layer) == (int)TKLayer.VacuumableObject)
		{
			TkVacuumObject component = other.GetComponent<TkVacuumObject>();
			if (component != null && !objectsBeingSucked.Contains(component))
			{
				objectsBeingSucked.Add(component);
				// Objects that cannot be destroyed are still pulled toward destroyPos but are
				// never counted, because only destroyable objects subscribe to the arrival event.
				if (component.CanBeDestroyed)
				{
					component.OnReachedTargetPos += OnObjectVacuumed;
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if ((1 << other.gameObject.layer) == (int)TKLayer.VacuumableObject)
		{
			TkVacuumObject component = other.GetComponent<TkVacuumObject>();
			if (component != null && objectsBeingSucked.Contains(component))
			{
				objectsBeingSucked.Remove(component);
				component.OnReachedTargetPos -= OnObjectVacuumed;
			}
		}
	}

	private void FixedUpdate()
	{
		if (!vacuumOn || objectsBeingSucked == null || objectsBeingSucked.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < objectsBeingSucked.Count; i++)
		{
			if (objectsBeingSucked[i] != null)
			{
				objectsBeingSucked[i].MoveTowardsVacuum(destroyPos.position, vacuumSpeed);
			}
		}
	}

	private void OnObjectVacuumed(TkVacuumObject vo)
	{
		if (objectsBeingSucked.Contains(vo))
		{
			objectsBeingSucked.Remove(vo);
			vo.OnReachedTargetPos -= OnObjectVacuumed;
			vo.DestroyObject();
			currentVacuumedObjectsCount++;
			TryToMakeCube();
		}
	}

	private void TryToMakeCube()
	{
		// A cube is attempted only when the count equals totalVacuumedObjectsPerCube exactly and
		// the container has room. The count resets only after a block actually spawns.
		if (currentVacuumedObjectsCount != totalVacuumedObjectsPerCube || this.container.IsFull())
		{
			return;
		}
		// Random.Range with int arguments excludes 1000. Taking it modulo the enum's value count
		// minus one gives an index that never reaches the last position; for example, with 4
		// values it yields 0, 1 or 2.
		int num = Random.Range(0, 1000) % (System.Enum.GetValues(typeof(TkBlockMaterial)).Length - 1);
		TkBlockMaterial blockMaterial = (TkBlockMaterial)num;
		TkBuildingBlocksBase container = null;
		TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock(TkBlockType.WALL, blockMaterial, TkBlockShape.SQUARE, Color.black, base.transform.position, out container);
		if (container != null)
		{
			this.container.AddBlockToContainerPoint(container);
			currentVacuumedObjectsCount = 0;
		}
	}

	private void OnContainerFull()
	{
		// Switching off also clears the list of objects being pulled, so pulling stops before the
		// container rotates.
		ToggleVacuuming(false);
		container.RotateContainer();
		currentVacuumedObjectsCount = 0;
	}
}
