/*
 * Roof-spawning machine that gives each spawned roof block a random material and shape within the
 * inherited counts, and plays roof-specific sounds. Until the tutorial is completed, Initialise
 * also spawns one random block at the tutorial roof position and freezes its X and Z position.
 */
using UnityEngine;

public class TkRoofSpawningMachine : TkSpawningMachine
{
	[SerializeField]
	private Transform predefinedRoofPositionInTutorial;
	[SerializeField]
	private TkIAPObjectType iapObjectType = TkIAPObjectType.RoofMachine;

	public override void Initialise()
	{
		base.Initialise();
		SetUpPredefinedRoofInTutorial();
	}

	private void SetUpPredefinedRoofInTutorial()
	{
		// If player has not completed the game tutorial, spawn a predefined block on the tutorial roof tile
		if (!TkDataManager.Instance.IsTutorialCompleted)
		{
			// The integer Random.Range excludes its upper bound, so the cast picks one of the
			// first blockMaterialCount enum values.
			TkBlockMaterial material = (TkBlockMaterial)Random.Range(0, blockMaterialCount);
			TkBlockShape shape = (TkBlockShape)Random.Range(0, blockShapeCount);

			TkBuildingBlocksBase blockSpawned = SpawnBlock(material, shape, predefinedRoofPositionInTutorial.position);
			blockSpawned.ObjectPhysicHelper.ModifyBlockRigidbody(true, false, RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, false);
		}
	}

	protected override void SetUpDecorationBlocks()
	{
		foreach (Transform blockPos in decorationBlocksPositions)
		{
			// Get a random color
			TkBlockMaterial material = (TkBlockMaterial)Random.Range(0, blockMaterialCount);

			// Get a random shape
			TkBlockShape shape = (TkBlockShape)Random.Range(0, blockShapeCount);

			// Spawn a new block
			SpawnBlock(material, shape, blockPos.position);
		}
	}

	protected override TkBuildingBlocksBase SpawnTargetBlockForPath(TkBlockMaterial blockMaterial)
	{
		// Example: with 3 shapes, Random.Range gives 0 to 999 and taking % 3 gives 0, 1 or 2.
		// Since 1000 is not a multiple of 3, shape 0 gets 334 of the values and the other two get
		// 333 each.
		int shapeRandom = Random.Range(0, 1000) % blockShapeCount;
		TkBlockShape targetShape = (TkBlockShape)shapeRandom;

		return SpawnBlock(blockMaterial, targetShape, blockSpawnPoint.position);
	}

	protected override void PlaySounds() 
	{
		hummingSoundId = machineSoundHelper.PlaySound("sfx_machine_roof_hum", transform.position);
		slideSoundID = machineSoundHelper.PlaySound("sfx_machine_roof_slide", transform.position);
		lightSoundID = machineSoundHelper.PlaySound("sfx_light_roof_on", transform.position);
	}
}
