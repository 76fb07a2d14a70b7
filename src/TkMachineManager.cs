/*
 * Initialises every machine through the base manager, then indexes the machines by their concrete
 * runtime type so callers can fetch the machine of a given type. GetMachineOnMap returns null when
 * no machine of that type is on the map.
 */
using System;
using System.Collections.Generic;

public class TkMachineManager : TkEnvironmentObjectManager
{
	private List<TkMachine> machineList;

	private Dictionary<Type, TkMachine> machinesOnMap;

	public override void Initialise()
	{
		base.Initialise();
		this.InitialiseAllObjects(out machineList);
		SetupMachinesDictionary();
	}

	public void ToggleAllMachinesIdleAnimations(bool on)
	{
		foreach (TkMachine machine in machinesOnMap.Values)
		{
			machine.ToggleIdleAnimationDetection(on);
		}
	}

	public TkMachine GetMachineOnMap(Type machineType)
	{
		TkMachine machine = null;
		machinesOnMap.TryGetValue(machineType, out machine);
		return machine;
	}

	private void SetupMachinesDictionary()
	{
		machinesOnMap = new Dictionary<Type, TkMachine>();
		for (int i = 0; i < machineList.Count; i++)
		{
			if (machineList[i] != null)
			{
				// Dictionary.Add throws ArgumentException if two machines share a runtime type, so
				// each machine type may appear only once per map. Null list entries are skipped.
				machinesOnMap.Add(machineList[i].GetType(), machineList[i]);
			}
		}
	}
}
