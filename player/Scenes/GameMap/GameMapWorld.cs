/*
 * Assembles the game map's ground objects in code rather than from a saved scene: the 6 by 6
 * building grid, the environment manager with every block and decoration prefab, the machines, and
 * the two prebuilt houses. Build is the single entry point. It resets the shared particle cache,
 * then runs each builder in turn and stores the resulting managers on the GameMapContext. The
 * builders share small helpers (Node, Box, Trigger, Mesh, Particles) and pass field values to
 * scripts through Set calls that name each field. The Materials array fixes the order of the
 * material bays, pistons, screens and display roofs, so index i means the same material in all of
 * them. The machines that can be bought also append their TkIAPObject to the context's
 * MachineIapObjects list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        /// <summary>
        /// Filled by GameMapWorld.Build and null until it has run.
        /// </summary>
        public TkGridManager GridManager;
        public TkEnvironmentManager EnvironmentManager;
        public TkMachineManager MachineManager;

        /// <summary>
        /// The IAP objects on the machines (painting machine, washing station, roof machine), for the
        /// IAP objects manager.
        /// </summary>
        public List<TkIAPObject> MachineIapObjects = new List<TkIAPObject>();
    }

    /// <summary>
    /// The game scene's ground: the building grid, the environment manager with the building blocks and
    /// their decorations, the machines and the prebuilt houses. The grid (6 x 6 tiles of 2 units) lies at
    /// the map's centre; the block machine (-12, 18) and the roof machine (12, 18) stand north of it with
    /// their parking spots 6 units south of them, the painting machine west (-32, 2), the washing station
    /// east (24, 2), the garage south (0, -28).
    /// </summary>
    public static class GameMapWorld
    {
        /// <summary>
        /// Side of one grid tile in world units; 6 tiles of 2 give a 12-unit grid, and a plain
        /// block is one tile wide.
        /// </summary>
        private const float TileSize = 2f;
        private const int GridTiles = 6;

        /// <summary>
        /// Order matters: index i in every per-material loop refers to this array, so CONCRETE is
        /// bay 0 (x -6), METAL bay 1 (x 0) and WOOD bay 2 (x +6).
        /// </summary>
        private static readonly TkBlockMaterial[] Materials = { TkBlockMaterial.CONCRETE, TkBlockMaterial.METAL, TkBlockMaterial.WOOD };
        /// <summary>
        /// Besides listing the roof shapes, the block configurations iterate this order when
        /// building roof and combined-roof prefabs.
        /// </summary>
        private static readonly TkBlockShape[] Shapes = { TkBlockShape.ROUND, TkBlockShape.SQUARE, TkBlockShape.TRIANGLE };

        /// <summary>
        /// What the environment's sound player plays for the blocks (the environment part adds its objects').
        /// </summary>
        private static readonly string[] BlockSounds =
        {
            "sfx_wall_wood_push", "sfx_roof_push_wood", "sfx_block_on_ground_wood", "sfx_roof_on_ground_wood", "sfx_block_destroy_wood", "sfx_roof_destroy_wood",
            "sfx_wall_metal_push", "sfx_roof_push_metal", "sfx_block_on_ground_metal", "sfx_roof_on_ground_metal", "sfx_block_destroy_metal", "sfx_roof_destroy_metal",
            "sfx_wall_stone_push", "sfx_roof_push_stone", "sfx_block_on_ground_stone", "sfx_roof_on_ground_stone", "sfx_block_destroy_stone", "sfx_roof_destroy_stone",
            "sfx_wall_decoration", "sfx_big_roof"
        };

        /// <summary>
        /// Shared by both spawning machines and the painting machine's sound helper, so each of
        /// them can play any of these names.
        /// </summary>
        private static readonly string[] MachineSounds =
        {
            "sfx_machine_on", "sfx_machine_off", "sfx_machine_block_hum", "sfx_machine_block_slide", "sfx_light_wall_on", "sfx_conveyor_belt",
            "sfx_liquid", "ui_parking_space", "sfx_machine_roof_hum", "sfx_machine_roof_slide", "sfx_light_roof_on", "sfx_conveyor_roof_belt",
            "sfx_machine_stomp", "sfx_color_machine_hum", "sfx_mech_arm", "sfx_color_machine_on", "sfx_machine_paint", "sfx_paint"
        };

        /// <summary>
        /// The blank particle effects of this build of the scene, one asset per name.
        /// </summary>
        private static Dictionary<string, ParticleSystem> effects;

        /// <summary>
        /// Looked up on every access. The layer "GeneralTrigger" must exist in the project's layer
        /// settings, because NameToLayer returns -1 for an unknown name.
        /// </summary>
        private static int TriggerLayer
        {
            get { return LayerMask.NameToLayer("GeneralTrigger"); }
        }

        /// <summary>
        /// The order matters. The cache is reset first because every Particle call below reads and
        /// fills it, and BuildMachines gets the map so it can append the IAP objects of the
        /// machines that can be bought.
        /// </summary>
        public static void Build(GameMapContext map)
        {
            effects = new Dictionary<string, ParticleSystem>();
            map.GridManager = BuildGrid();
            map.EnvironmentManager = BuildEnvironment();
            map.MachineManager = BuildMachines(map);
            map.PrebuiltHouseController = BuildPrebuiltHouses();
            // The lambda reads map.EnvironmentObjectManagers when the deferred callback runs, not
            // now. The machine manager always comes first, and a null list counts as empty, so at
            // the least the array holds the machine manager.
            map.Defer(() =>
            {
                List<TkEnvironmentObjectManager> managers = new List<TkEnvironmentObjectManager> { map.MachineManager };
                managers.AddRange(map.EnvironmentObjectManagers ?? new List<TkEnvironmentObjectManager>());
                Set(map.EnvironmentManager, "mapObjectManagers", managers.ToArray());
            });
        }

        #region grid

        /// <summary>
        /// The grid root carries the collider, the collider helper and the manager. It sits on the
        /// general trigger layer, so touches that pass through triggers reach it.
        /// </summary>
        private static TkGridManager BuildGrid()
        {
            GameObject grid = Node("BuildingGrid", null, typeof(BoxCollider), typeof(TkGridColliderHelper), typeof(TkGridManager));
            grid.layer = TriggerLayer;
            TkGridManager manager = grid.GetComponent<TkGridManager>();
            // Two tile prefabs, a light one and a dark one, are given to the manager.
            Set(manager, "baseTilePrefabs", new[] { BaseTile("BaseTile_Light"), BaseTile("BaseTile_Dark") });
            Set(manager, "gridSize", new TkTileIndex(GridTiles, GridTiles));
            Set(manager, "tileSize", new Vector2(TileSize, TileSize));
            Set(manager, "centerTransform", Node("GridCenter", grid.transform).transform);
            // The tutorial mask sits 1 unit above the grid's centre.
            Set(manager, "tutorialMaskTransform", Node("GridTutorialMask", grid.transform, new Vector3(0f, 1f, 0f)).transform);
            GameObject hints = Node("GridParticles", grid.transform);
            // The hint player has no default effect, only the arrow, glow and ghost-building
            // effects.
            Set(manager, "particleHelper", Particles<TkGridParticleHelper>(hints, TkParticleEnum.None, TkParticleEnum.BuildingArea_Arrow, TkParticleEnum.BuildingArea_Glow, TkParticleEnum.BuildingArea_GhostBuilding));
            // 16 x 16 units around a 12 x 12 grid, which leaves a 2-unit margin on each side and
            // gives 6 units of height.
            Trigger("BuildingArea", grid.transform, Vector3.zero, new Vector3(16f, 6f, 16f), typeof(TkBuildingCornerHelper));
            return manager;
        }

        private static GameObject BaseTile(string name)
        {
            // Each tile prefab is a blank mesh whose material has the tile's own name, with a
            // player for the ban and highlight effects.
            GameObject tile = Mesh(StandInPlayer.NewPrefab(name), name);
            tile.AddComponent<TkBaseTile>();
            Particles<TkParticlePlayer>(tile, TkParticleEnum.None, TkParticleEnum.Block_Square_Ban, TkParticleEnum.Block_Wall_Square_Highlight);
            return tile;
        }

        #endregion grid

        #region environment

        private static TkEnvironmentManager BuildEnvironment()
        {
            GameObject root = Node("EnvironmentManager", null, typeof(TkEnvironmentManager));
            TkEnvironmentManager environment = root.GetComponent<TkEnvironmentManager>();
            // The block sounds are registered on the environment's own sound helper, which the
            // manager receives as its sound player.
            Set(environment, "soundPlayer", SoundHelper<TkSoundHelper>("EnvironmentSound", root.transform, BlockSounds));

            GameObject extras = Node("ExtraDecorations", root.transform, typeof(TkEnvironmentDecorationController));
            // A single flower decoration, placed 9 units south of the environment root.
            Set(extras.GetComponent<TkEnvironmentDecorationController>(), "extraDecorations", new[] { Node("ExtraDecoration_Flowers", extras.transform, new Vector3(0f, 0f, -9f)) });
            Set(environment, "decorationsController", extras.GetComponent<TkEnvironmentDecorationController>());

            GameObject hints = Node("MapHints", root.transform, typeof(TkMapHintController));
            // The hint camera is 30 units up and disabled from the start.
            Node("HintCamera", hints.transform, new Vector3(0f, 30f, 0f), typeof(Camera)).GetComponent<Camera>().enabled = false;
            // One hint object is made for every value of MapHintType. Its visual starts inactive,
            // so no hint shows until something turns it on.
            foreach (MapHintType type in Enum.GetValues(typeof(MapHintType)))
            {
                TkMapHintObject hint = Node("MapHint_" + type, hints.transform, typeof(TkMapHintObject)).GetComponent<TkMapHintObject>();
                Set(hint, "hintType", type);
                GameObject shown = Node("MapHintVisual_" + type, hint.transform);
                shown.SetActive(false);
                Set(hint, "hintObject", shown);
            }

            Node("BrokenChunks", root.transform, typeof(TkChunksInBuildingAreaTracker));
            TkGeneralParticleHelper particles = Node("GeneralParticles", root.transform, typeof(TkGeneralParticleHelper)).GetComponent<TkGeneralParticleHelper>();
            TkParticleEnum[] general =
            {
                TkParticleEnum.General_Poof, TkParticleEnum.General_NewDecorationPoof, TkParticleEnum.General_BuildingBlockDestruction01, TkParticleEnum.Tutorial_Fireworks,
                TkParticleEnum.Vehicle_Tank_Explosion, TkParticleEnum.Vehicle_Tank_Explosion_No_Hit, TkParticleEnum.Vehicle_WreckingBall_Ball_Blast
            };
            // These effects are passed with oneOff true, so each one gets its own self-destroying
            // prefab, cached under a "_OneOff" key apart from any looping version of the same
            // name.
            Set(particles, "particles", general.Select(name => Particle(name, true)).ToArray());

            TkBuildingBlocksManager blocks = Node("BuildingBlocks", root.transform, typeof(TkBuildingBlocksManager)).GetComponent<TkBuildingBlocksManager>();
            // 21 prefabs in all: 3 walls (one square per material) plus 9 roofs and 9 combined
            // roofs (three shapes per material).
            Set(blocks, "blocks", BlockConfigurations());
            Set(blocks, "decorations", new[]
            {
                Decorations(TkBlockType.WALL, TkDecorationTypeEnum.Door_0, TkDecorationTypeEnum.Door_1, TkDecorationTypeEnum.Window_0, TkDecorationTypeEnum.Window_1, TkDecorationTypeEnum.Flag_0),
                Decorations(TkBlockType.ROOF, TkDecorationTypeEnum.Chimney_0, TkDecorationTypeEnum.Antenna_0, TkDecorationTypeEnum.WindVane_0),
                Decorations(TkBlockType.ROOF_COMBINED, TkDecorationTypeEnum.Windmill_0, TkDecorationTypeEnum.Chimney_1, TkDecorationTypeEnum.Flag_1)
            });
            return environment;
        }

        /// <summary>
        /// A block prefab per type, material and shape: walls are square only, roofs and combined roofs
        /// come in every shape.
        /// </summary>
        private static BlockConfiguration[] BlockConfigurations()
        {
            TkBlockType[] types = { TkBlockType.WALL, TkBlockType.ROOF, TkBlockType.ROOF_COMBINED };
            // Each type holds one BlockInfo per material, and each material holds one prefab per
            // allowed shape.
            return types.Select(type => new BlockConfiguration
            {
                blockType = type,
                blockInfos = Materials.Select(material => new BlockInfo
                {
                    blockMaterial = material,
                    BlockShapeInfos = (type == TkBlockType.WALL ? new[] { TkBlockShape.SQUARE } : Shapes)
                        .Select(shape => new BlockShapesInfo { blockShape = shape, blockPrefab = BlockPrefab(type, material, shape) }).ToArray()
                }).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// A block: its body with the sound helper and the highlight the crane plays; the normal look with
        /// the solid collider; the broken look, four loose pieces; the trigger machines and containers
        /// see; the target the crane's clamp finds; the decoration points on its open faces.
        /// </summary>
        private static GameObject BlockPrefab(TkBlockType type, TkBlockMaterial material, TkBlockShape shape)
        {
            GameObject prefab = StandInPlayer.NewPrefab(type + "_" + material + "_" + shape);
            // Walls, roofs and anything else (the combined roof) each get their own block script,
            // added to the prefab as its base block type.
            Type script = type == TkBlockType.WALL ? typeof(TkBuildingBlocksWall) : type == TkBlockType.ROOF ? typeof(TkBuildingBlocksRoof) : typeof(TkBuildingBlockCombinedRoof);
            TkBuildingBlocksBase block = (TkBuildingBlocksBase)prefab.AddComponent(script);
            prefab.AddComponent<TkBlockSoundHelper>();
            Set(block, "blockType", type);
            Set(block, "blockMaterial", material);
            Set(block, "shape", shape);
            TkParticleEnum[] roofHighlights = { TkParticleEnum.Block_Roof_Round_Highlight, TkParticleEnum.Block_Roof_Square_Highlight, TkParticleEnum.Block_Roof_Triangle_Highlight };
            // roofHighlights is indexed by the shape's integer value, so it relies on ROUND,
            // SQUARE and TRIANGLE being 0, 1 and 2 in that order.
            Particles<TkParticlePlayer>(prefab, type == TkBlockType.WALL ? TkParticleEnum.Block_Wall_Square_Highlight : roofHighlights[(int)shape]);

            // A combined roof covers 2 x 2 tiles. Its size is (4, 2, 4), while every other block
            // is (2, 2, 2).
            float width = type == TkBlockType.ROOF_COMBINED ? 2f * TileSize : TileSize;
            Vector3 size = new Vector3(width, TileSize, width);
            // Passing layer 0 and false gives a solid collider on the default layer, unlike the
            // trigger boxes used elsewhere.
            Box(Mesh(Node("Normal", prefab.transform, typeof(TkNormalBlockHelper)), material.ToString()), size, 0, false);
            GameObject broken = Node("Broken", prefab.transform, typeof(TkDestructibleBlockHelper));
            for (int i = 0; i < 4; i++)
            {
                // Bit 0 of i picks the x sign and bit 1 picks the z sign. For a wall (width 2),
                // piece 0 lands at (-0.5, 0, -0.5) and piece 3 at (0.5, 0, 0.5), one piece per
                // quarter.
                Vector3 offset = new Vector3((i & 1) == 0 ? -0.25f : 0.25f, 0f, (i & 2) == 0 ? -0.25f : 0.25f) * width;
                GameObject piece = Mesh(Node("Piece_" + i, broken.transform, offset, typeof(SphereCollider), typeof(TkVacuumObject)), material.ToString());
                // The pieces' sphere colliders start disabled, so the intact block never collides
                // through them.
                piece.GetComponent<SphereCollider>().enabled = false;
            }
            // 90 % of the block's size, e.g. (1.8, 1.8, 1.8) for a wall, so that neighbouring
            // blocks' triggers do not touch.
            Box(Node("BlockTrigger", prefab.transform), size * 0.9f, LayerMask.NameToLayer("BlockTriggerCol"));
            // A box the full size of the block, on the "RaycastCollider" layer. The raycast helper
            // is told that size as its small size and twice that size as its maximum.
            TkObjectRaycastHelper raycast = Box(Node("CraneTarget", prefab.transform), size, LayerMask.NameToLayer("RaycastCollider")).AddComponent<TkObjectRaycastHelper>();
            Set(raycast, "defaultSmallSize", size);
            Set(raycast, "defaultMaxSize", size * 2f);

            GameObject decorations = Node("DecorationPoints", prefab.transform, typeof(TkBuildingBlockDecorationHelper));
            // Walls get a point on each of their four side faces, and roofs of either kind get one
            // point on top.
            NeighbourDirectionEnum[] faces = type == TkBlockType.WALL
                ? new[] { NeighbourDirectionEnum.Left, NeighbourDirectionEnum.Right, NeighbourDirectionEnum.Front, NeighbourDirectionEnum.Back }
                : new[] { NeighbourDirectionEnum.Top };
            // normals is indexed by the face's integer value, so this order has to match
            // NeighbourDirectionEnum's: Top, Bottom, Left, Right, Front, Back.
            Vector3[] normals = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
            foreach (NeighbourDirectionEnum face in faces)
            {
                Vector3 outward = normals[(int)face];
                // The point sits on the centre of the face. For a wall's Left face, (-1, 0, 0)
                // scaled by (2, 2, 2) and halved gives (-1, 0, 0).
                GameObject point = Node("Point_" + face, decorations.transform, Vector3.Scale(outward, size) * 0.5f, typeof(TkBuildingBlockDecorationPoint));
                Set(point.GetComponent<TkBuildingBlockDecorationPoint>(), "decorationDirection", face);
            }
            return prefab;
        }

        /// <summary>
        /// The same decorations for every material of a block type; doors are for the ground floor.
        /// </summary>
        private static TkDecorationConfiguration Decorations(TkBlockType type, params TkDecorationTypeEnum[] kinds)
        {
            // One prefab is made per decoration kind. Every material entry below shares that same
            // array of prefabs.
            DecorationPrefabInfo[] prefabs = kinds.Select(kind =>
            {
                GameObject prefab = StandInPlayer.NewPrefab("Decoration_" + kind);
                TkBuildingBlockDecorationBase decoration = Mesh(prefab, kind.ToString()).AddComponent<TkBuildingBlockDecorationBase>();
                Set(decoration, "decorationType", kind);
                // The check goes by the enum name's prefix, so Door_0 and Door_1 are limited to
                // the ground floor and no other kind is.
                Set(decoration, "isOnlyOnGroundFloor", kind.ToString().StartsWith("Door"));
                return new DecorationPrefabInfo { decorationType = kind, decorationPrefab = prefab };
            }).ToArray();
            return new TkDecorationConfiguration
            {
                blockType = type,
                decorationInfos = Materials.Select(material => new DecorationMaterialInfo { blockMaterial = material, decorationPrefabInfo = prefabs }).ToArray()
            };
        }

        #endregion environment

        #region machines

        /// <summary>
        /// The block machine makes walls and the roof machine makes roofs. No machine makes
        /// combined roofs here. The roof machine, painting machine and washing station each get an
        /// IAP lock, and the block machine and garage do not.
        /// </summary>
        private static TkMachineManager BuildMachines(GameMapContext map)
        {
            GameObject root = Node("Machines", null, typeof(TkMachineManager));
            BuildSpawningMachine<TkBlockSpawningMachine, TkBlockSpawningMachineVisualEffects>(root.transform, "BlockMachine", new Vector3(-12f, 0f, 18f), TkBlockType.WALL);
            TkRoofSpawningMachine roofs = BuildSpawningMachine<TkRoofSpawningMachine, TkRoofSpawningMachineVisualEffects>(root.transform, "RoofMachine", new Vector3(12f, 0f, 18f), TkBlockType.ROOF);
            // A local offset from the roof machine, given to it as the roof's place during the
            // tutorial.
            Set(roofs, "predefinedRoofPositionInTutorial", Node("TutorialRoofPosition", roofs.transform, new Vector3(-3f, 1f, -15f)).transform);
            map.MachineIapObjects.Add(IapObject(roofs.gameObject, TkIAPObjectType.RoofMachine, GateTarget.IAP_RoofMachine));
            map.MachineIapObjects.Add(BuildPaintingMachine(root.transform));
            map.MachineIapObjects.Add(BuildWashingStation(root.transform));
            BuildGarage(root.transform);
            return root.GetComponent<TkMachineManager>();
        }

        /// <summary>
        /// A machine at its place with the trigger around it that sees the active vehicle come near.
        /// </summary>
        private static GameObject Machine(Transform parent, string name, Vector3 position, params Type[] scripts)
        {
            // The TkMachine fetched below has to be among the scripts added here (or a base of one
            // of them). Otherwise the idle trigger is assigned to nothing.
            GameObject machine = Node(name, parent, position, scripts);
            // Every machine gets the same 16 x 6 x 12 area around its own position.
            GameObject area = Trigger(name + "_Area", machine.transform, Vector3.zero, new Vector3(16f, 6f, 12f), typeof(TkMachineIdleAnimationTrigger));
            Set(machine.GetComponent<TkMachine>(), "idleAnimationTrigger", area.GetComponent<TkMachineIdleAnimationTrigger>());
            return machine;
        }

        /// <summary>
        /// The flashing light and the light particles every machine's effects drive.
        /// </summary>
        private static void MachineEffects(TkMachineVisualEffects visualEffects, TkParticleEnum defaultEffect, params TkParticleEnum[] more)
        {
            // The light hangs 6 units above the effects object and gets its own blank material.
            TkFlashingLight light = Node(visualEffects.name + "_Light", visualEffects.transform, new Vector3(0f, 6f, 0f), typeof(TkFlashingLight)).GetComponent<TkFlashingLight>();
            Set(light, "flashingLightMaterial", BlankMaterial("FlashingLight"));
            Set(visualEffects, "flashingLight", light);
            GameObject lights = Node(visualEffects.name + "_Particles", visualEffects.transform);
            // The two light effects are always added after the caller's extra effects, so for the
            // painting machine the list reads SprayLeft, SprayRight, TopLight, BottomLight.
            Set(visualEffects, "machineParticlePlayer", Particles<TkParticlePlayer>(lights, defaultEffect, more.Concat(new[] { TkParticleEnum.Machine_TopLight, TkParticleEnum.Machine_BottomLight }).ToArray()));
        }

        /// <summary>
        /// A block or roof machine facing south: a bay per material (a parking spot 6 units in front),
        /// a spawner sliding east-west toward the parked truck, blocks sent from it along a path down to
        /// the conveyor's end, and two loose blocks lying beside it.
        /// </summary>
        private static TMachine BuildSpawningMachine<TMachine, TEffects>(Transform parent, string name, Vector3 position, TkBlockType blockType)
            where TMachine : TkSpawningMachine where TEffects : TkSpawningMachineVisualEffects
        {
            // The effects script is added before the machine script on the same object, and both
            // are found back on it with GetComponent.
            GameObject go = Machine(parent, name, position, typeof(TEffects), typeof(TMachine));
            TMachine machine = go.GetComponent<TMachine>();
            TkSoundHelper sound = SoundHelper<TkSoundHelper>(name + "_Sound", go.transform, MachineSounds);
            Set(machine, "machineSoundHelper", sound);
            Set(machine, "machineBlockType", blockType);
            Transform spawner = Node(name + "_Spawner", go.transform).transform;
            Transform spawnPoint = Node(name + "_SpawnPoint", spawner, new Vector3(0f, 4f, 0f)).transform;
            Set(machine, "spawnerTransform", spawner);
            Set(machine, "blockSpawnPoint", spawnPoint);
            // The path points are children of the spawn point. They run 4 units south and drop
            // 0.5, so the last one lands at spawner-local (0, 3.5, -4), the same place as the
            // conveyor end below.
            Set(machine, "spawnPath", new[] { Vector3.zero, new Vector3(0f, 0f, -2.5f), new Vector3(0f, -0.5f, -4f) }.Select((point, i) => Node(name + "_Path_" + i, spawnPoint, point).transform).ToArray());
            Set(machine, "referenceConveryorEndPoint", Node(name + "_ConveyorEnd", spawner, new Vector3(0f, 3.5f, -4f)).transform);
            // Two loose blocks, 9 units to either side of the machine and 2 units south of it.
            Set(machine, "decorationBlocksPositions", new[] { Node(name + "_LooseBlock_0", go.transform, new Vector3(-9f, 1f, -2f)).transform, Node(name + "_LooseBlock_1", go.transform, new Vector3(9f, 1f, -2f)).transform });

            Type data = typeof(TkSpawningMachineTriggerData);
            Set(machine, "spawningTriggers", Materials.Select((material, i) =>
            {
                // The bays sit at x = 6 * (i - 1), that is -6, 0 and +6, each 6 units south of the
                // machine and 4 x 3 x 6 in size.
                GameObject spot = Trigger(name + "_Spot_" + material, go.transform, new Vector3(6f * (i - 1), 1f, -6f), new Vector3(4f, 3f, 6f), typeof(TkParkingSpotTrigger));
                TkParkingSpotTrigger trigger = spot.GetComponent<TkParkingSpotTrigger>();
                // Only dump trucks are accepted, and they must stay half a second in the spot. The
                // spot shares the machine's sound helper.
                Set(trigger, "stayTime", 0.5f);
                Set(trigger, "soundHelper", sound);
                Set(trigger, "acceptableVehicles", new[] { TkVehicleType.DumpTruck });
                Particles<TkParticlePlayer>(Node(spot.name + "_Glow", spot.transform), TkParticleEnum.Default);
                return (TkSpawningMachineTriggerData)NewSerialized(data, ("blockMaterial", material), ("targetParkingSpot", trigger));
            }).ToArray());

            TEffects visualEffects = go.GetComponent<TEffects>();
            MachineEffects(visualEffects, TkParticleEnum.None);
            Set(visualEffects, "conveyorBelt", Conveyor(name + "_Conveyor", go.transform, blockType == TkBlockType.ROOF ? typeof(TkRoofSpawningMachineConveyorBelt) : typeof(TkConveyorBelt)));
            // Each idle point's reference is the world x of its bay. For the block machine at
            // (-12, 0, 18) that gives x = -18, -12 and -6 for concrete, metal and wood.
            Set(visualEffects, "idleAnimationPoints", PerMaterial(typeof(TkSpawningMachineVisualEffects), "IdleAnimationPoint", (material, i) =>
                new (string, object)[] { ("targetBlockMaterial", material), ("spawnerProjectionReference", position + new Vector3(6f * (i - 1), 0f, 0f)) }));
            // Any other block type is treated as a roof, so only WALL gets the piston-and-screen
            // effects.
            if (blockType == TkBlockType.WALL)
            {
                BlockMachineEffects(visualEffects);
            }
            else
            {
                RoofMachineEffects(visualEffects, name);
            }
            return machine;
        }

        /// <summary>
        /// The block machine's pipe, and per material a piston filling the pipe with its colour and a
        /// screen over its bay.
        /// </summary>
        private static void BlockMachineEffects(TkSpawningMachineVisualEffects visualEffects)
        {
            Transform parent = visualEffects.transform;
            Set(visualEffects, "machinePipe", ColourMesh("BlockMachine_Pipe", parent));
            Set(visualEffects, "effectsPairs", PerMaterial(typeof(TkBlockSpawningMachineVisualEffects), "BlockAndEffectsPair", (material, i) =>
            {
                // Pistons are spaced 2 units apart (x -2, 0, 2). Screens follow the bays' 6-unit
                // spacing, so each screen hangs over its own parking spot.
                GameObject piston = Node("BlockMachine_Piston_" + material, parent, new Vector3(2f * (i - 1), 5f, 1f), typeof(TkBlockSpawningMachinePiston));
                Animations(piston, Clip("Up", 0.5f, false), Clip("Down", 0.5f, false));
                TkBlockSpawningMachinePiston script = piston.GetComponent<TkBlockSpawningMachinePiston>();
                Set(script, "pistonAnimation", piston.GetComponent<Animation>());
                // Each piston's pipe is its own colour-changing mesh, separate from the shared
                // machine pipe above.
                Set(script, "pipe", ColourMesh(piston.name + "_Pipe", piston.transform));
                Set(script, "bubblePlayer", Particles<TkParticlePlayer>(Node(piston.name + "_Bubbles", piston.transform), TkParticleEnum.Default));
                GameObject screen = Node("BlockMachine_Screen_" + material, parent, new Vector3(6f * (i - 1), 6f, -2f), typeof(TkBlockSpawningMachineScreen));
                Set(screen.GetComponent<TkBlockSpawningMachineScreen>(), "screenMesh", Mesh(Node(screen.name + "_Mesh", screen.transform), "Screen").transform);
                return new (string, object)[] { ("piston", script), ("targetMaterial", material) };
            }));
        }

        /// <summary>
        /// The roof machine's press, its inner belt and a display roof per material sliding into it.
        /// </summary>
        private static void RoofMachineEffects(TkSpawningMachineVisualEffects visualEffects, string name)
        {
            Transform parent = visualEffects.transform;
            Set(visualEffects, "innerGlassConveryorBelt", Conveyor(name + "_InnerConveyor", parent, typeof(TkConveyorBelt)));
            GameObject press = Node(name + "_Press", parent, new Vector3(0f, 5f, 0f));
            // The press's single clip is also stored as the effects' machine animation.
            Set(visualEffects, "machineAnimation", Animations(press, Clip("DownAndUp", 1f, false)));
            Transform spawn = Node(name + "_DisplaySpawn", parent, new Vector3(0f, 4f, 3f)).transform;
            Set(visualEffects, "displayRoofSpawnPos", spawn);
            Set(visualEffects, "displayRoofMovePos", Node(name + "_DisplayInside", parent, new Vector3(0f, 4f, 0f)).transform);
            Set(visualEffects, "roofModels", PerMaterial(typeof(TkRoofSpawningMachineVisualEffects), "RoofModel", (material, i) =>
            {
                // The display roof is placed at the same local position as the spawn marker,
                // because both are children of the same parent. It starts inactive.
                GameObject roof = Mesh(Node(name + "_DisplayRoof_" + material, parent, spawn.localPosition), material.ToString());
                roof.SetActive(false);
                return new (string, object)[] { ("roofMaterial", material), ("roofObjects", new[] { roof }) };
            }));
        }

        /// <summary>
        /// The painting machine west of the grid: two spots, red and blue, where dropped blocks
        /// wait to be sprayed; the block of its idle show; its arms, pipes and the rotating liquid.
        /// </summary>
        private static TkIAPObject BuildPaintingMachine(Transform parent)
        {
            // The script order puts TkIAPObject on the object here, so IapObject reuses it instead
            // of adding another.
            GameObject go = Machine(parent, "PaintingMachine", new Vector3(-32f, 0f, 2f), typeof(TkPaintingMachineVisualEffects), typeof(TkIAPObject), typeof(TkPaintingMachine));
            TkPaintingMachine machine = go.GetComponent<TkPaintingMachine>();
            Set(machine, "soundHelper", SoundHelper<TkPaintingMachineSoundHelper>("PaintingMachine_Sound", go.transform, MachineSounds));
            (string side, Color colour, TkParticleEnum spray)[] spots =
            {
                ("Left", new Color(0.9f, 0.1f, 0.1f, 1f), TkParticleEnum.PaintingMachine_SprayLeft),
                ("Right", new Color(0.1f, 0.3f, 0.9f, 1f), TkParticleEnum.PaintingMachine_SprayRight)
            };
            Set(machine, "paintingSpots", spots.Select((spot, i) =>
            {
                // The left spot sits at x -4 and the right spot at x +4, both 6 units north of the
                // machine and 6 x 4 x 6 in size.
                TkPaintingMachineSpot script = Trigger("PaintingMachine_Spot_" + spot.side, go.transform, new Vector3(i == 0 ? -4f : 4f, 1f, 6f), new Vector3(6f, 4f, 6f), typeof(TkPaintingMachineSpot)).GetComponent<TkPaintingMachineSpot>();
                // The result, "Spray Left01" or "Spray Right01", must match a clip name added to
                // the arms' Animation below.
                Set(script, "paintingMachineAnimationName", "Spray " + spot.side + "01");
                Set(script, "paintColor", spot.colour);
                Set(script, "sprayParticlesToPlay", new[] { spot.spray });
                return script;
            }).ToArray());

            TkPaintingMachineVisualEffects visualEffects = go.GetComponent<TkPaintingMachineVisualEffects>();
            // Unlike the spawning machines, this machine's effects have a Default effect plus both
            // sprays.
            MachineEffects(visualEffects, TkParticleEnum.Default, TkParticleEnum.PaintingMachine_SprayLeft, TkParticleEnum.PaintingMachine_SprayRight);
            GameObject idleBlock = Node("PaintingMachine_IdleBlock", go.transform, new Vector3(0f, 6f, 0f), typeof(TkDecorationBlock));
            Mesh(Node("Normal", idleBlock.transform, typeof(TkNormalBlockHelper)), "IdleBlock");
            // The idle block copies a wall's trigger: 1.8 units on each side, on the block trigger
            // layer.
            Box(Node("BlockTrigger", idleBlock.transform), Vector3.one * TileSize * 0.9f, LayerMask.NameToLayer("BlockTriggerCol"));
            Set(visualEffects, "idleAnimationBlock", idleBlock.GetComponent<TkDecorationBlock>());
            GameObject arms = Node("PaintingMachine_Arms", go.transform, new Vector3(0f, 4f, 2f));
            Set(visualEffects, "paintingMachineAnimation", Animations(arms, Clip("Rotate", 1f, false), Clip("Spray Left01", 2f, false), Clip("Spray Right01", 2f, false)));
            Set(visualEffects, "liquidRotator", ColourMesh("PaintingMachine_Liquid", go.transform));
            Set(visualEffects, "pipes", ColourMesh("PaintingMachine_Pipes", go.transform));
            Set(visualEffects, "arms", ColourMesh("PaintingMachine_ArmColour", arms.transform));
            Set(visualEffects, "topLightMaterial", BlankMaterial("PaintingMachine_TopLight"));
            // A single spray material is given for both spray sides.
            Set(visualEffects, "sprayParticleMaterials", new[] { BlankMaterial("PaintingMachine_Spray") });
            Set(visualEffects, "machineDefaultColor", Color.white);
            return IapObject(go, TkIAPObjectType.PaintingMachine, GateTarget.IAP_PaintingMachine);
        }

        /// <summary>
        /// The washing station east of the grid, a drive-through along z: its point washes the
        /// vehicles standing in it while the brushes play.
        /// </summary>
        private static TkIAPObject BuildWashingStation(Transform parent)
        {
            GameObject go = Machine(parent, "WashingStation", new Vector3(24f, 0f, 2f), typeof(TkIAPObject), typeof(TkWashingStation));
            TkWashingStation station = go.GetComponent<TkWashingStation>();
            // The same clip goes to the brushes' Animation and to the washing point, so the point
            // can play a clip that the brushes own.
            AnimationClip wash = Clip("Wash01", 2f, true);
            Animations(Node("WashingStation_Brushes", go.transform, new Vector3(0f, 3f, 0f)), Clip("Idle", 2f, true), wash);
            TkParticlePlayer particles = Particles<TkParticlePlayer>(Node("WashingStation_Particles", go.transform, new Vector3(0f, 4f, 0f)), TkParticleEnum.None,
                TkParticleEnum.WashingStation_WaterAndSoap, TkParticleEnum.WashingStation_Water, TkParticleEnum.WashingStation_ElecticFan_Left, TkParticleEnum.WashingStation_ElecticFan_Right, TkParticleEnum.WashingStation_Light);
            Set(station, "particlePlayer", particles);
            // The point is 8 units long on z and 4 wide, running along the drive-through. One
            // object carries the point, the bubble trigger and the light trigger.
            GameObject pointObject = Trigger("WashingStation_Point", go.transform, new Vector3(0f, 1f, 0f), new Vector3(4f, 4f, 8f), typeof(TkWashingStationPoint), typeof(TkWashingBubbleTrigger), typeof(TkWashingLightTrigger));
            TkWashingStationPoint point = pointObject.GetComponent<TkWashingStationPoint>();
            // The light trigger and the station share a single particle player.
            Set(pointObject.GetComponent<TkWashingLightTrigger>(), "particlePlayer", particles);
            GameObject bubble = StandInPlayer.NewPrefab("Particle_WashingStation_Bubble");
            bubble.AddComponent<ParticleSystem>();
            TkWashingBubbleAttach bubbles = go.AddComponent<TkWashingBubbleAttach>();
            Set(bubbles, "bubbleParticle", bubble);
            Set(bubbles, "attachPoints", new[] { Node("WashingStation_BubblePoint", go.transform, new Vector3(0f, 3f, 0f)).transform });
            Set(point, "animationClip", wash);
            // Only the water-and-soap and water effects are the point's targets. The fans and the
            // light stay under other control.
            Set(point, "targetParticleNames", new[] { TkParticleEnum.WashingStation_WaterAndSoap, TkParticleEnum.WashingStation_Water });
            Set(station, "washingStationPoints", new[] { point });
            return IapObject(go, TkIAPObjectType.WashingStation, GateTarget.IAP_WashingStation);
        }

        /// <summary>
        /// The garage south of the grid: its door plays and its lights shine while the active vehicle is
        /// near; its box bounces when a vehicle bumps it.
        /// </summary>
        private static void BuildGarage(Transform parent)
        {
            GameObject go = Machine(parent, "Garage", new Vector3(0f, 0f, -28f), typeof(TkGarage));
            TkGarage garage = go.GetComponent<TkGarage>();
            Set(garage, "garageAnimation", Animations(Node("Garage_Door", go.transform, new Vector3(0f, 2f, 3f)), Clip("Idle01", 2f, true)));
            // No layer is given, so this box lands on the default layer (0) instead of the trigger
            // layer. It is 1.5 units on a side and stays a trigger, because that is Box's default.
            GameObject box = Box(Node("Garage_Box", go.transform, new Vector3(4f, 1f, 3f)), Vector3.one * 1.5f, 0);
            TkInteractionOnHitPlayer bounce = box.AddComponent<TkInteractionOnHitPlayer>();
            Set(bounce, "animationComponent", Animations(box, Clip("Bounce", 1f, false)));
            // A delay of half a second before the bounce can be triggered again.
            Set(bounce, "resetInteractionDelay", 0.5f);
            Set(garage, "garageBoxAnimationPlayer", bounce);
            // This relies on Garage_Light_01 and the next five enum values being consecutive; the
            // six lights are Garage_Light_01 + 0 to + 5.
            TkParticleEnum[] lights = Enumerable.Range(0, 6).Select(i => TkParticleEnum.Garage_Light_01 + i).ToArray();
            Set(garage, "lightParticlePlayer", Particles<TkParticlePlayer>(Node("Garage_Lights", go.transform, new Vector3(0f, 4f, 3f)), TkParticleEnum.None, lights));
        }

        /// <summary>
        /// The machine's lock: the purchase opens its gate; until then tapping its store trigger opens
        /// the store.
        /// </summary>
        private static TkIAPObject IapObject(GameObject machine, TkIAPObjectType type, GateTarget gate)
        {
            // For the painting machine and the washing station, Machine has already added the
            // component, so it is reused. For the roof machine a new one is added.
            TkIAPObject iap = machine.GetComponent<TkIAPObject>() ?? machine.AddComponent<TkIAPObject>();
            Set(iap, "iapObjectType", type);
            Set(iap, "gateToOpen", gate);
            // A 6 x 3 x 6 trigger on the default layer, 1.5 units up, that also receives raycasts
            // so it can be tapped.
            GameObject store = Box(Node(machine.name + "_StoreTrigger", machine.transform, new Vector3(0f, 1.5f, 0f)), new Vector3(6f, 3f, 6f), 0);
            store.AddComponent<DPRaycastReceiver>();
            Set(iap, "IAPStoreTriggerCollider", store.AddComponent<TkIAPStoreTrigger>());
            // The unlock effect has no default effect, only IAP_Unlock.
            Set(iap, "unlockParticle", Particles<TkParticlePlayer>(Node(machine.name + "_Unlock", machine.transform), TkParticleEnum.None, TkParticleEnum.IAP_Unlock));
            return iap;
        }

        #endregion machines

        #region prebuilt houses

        /// <summary>
        /// The houses the normal flow builds on a map with no save, on the four middle tiles: a low one
        /// for low-end devices and a taller one; their roofs combine into one.
        /// </summary>
        private static TkPrebuiltHouseController BuildPrebuiltHouses()
        {
            GameObject root = Node("PrebuiltHouses", null, typeof(TkPrebuiltHouseController));
            TkPrebuiltHouseController controller = root.GetComponent<TkPrebuiltHouseController>();
            // The normal house has three levels: concrete walls, then wood walls, then a metal
            // triangle roof. The low-end house has two: concrete walls, then a wooden square roof.
            Set(controller, "normalHouse", House(root.transform, "PrebuiltHouse_Normal",
                (TkBlockType.WALL, TkBlockMaterial.CONCRETE, TkBlockShape.SQUARE), (TkBlockType.WALL, TkBlockMaterial.WOOD, TkBlockShape.SQUARE), (TkBlockType.ROOF, TkBlockMaterial.METAL, TkBlockShape.TRIANGLE)));
            Set(controller, "lowEndDevicesHouse", House(root.transform, "PrebuiltHouse_LowEnd",
                (TkBlockType.WALL, TkBlockMaterial.CONCRETE, TkBlockShape.SQUARE), (TkBlockType.ROOF, TkBlockMaterial.WOOD, TkBlockShape.SQUARE)));
            return controller;
        }

        /// <summary>
        /// Each level is a transform that holds four points, one per corner tile, and each point
        /// tells which block to place there.
        /// </summary>
        private static TkPrebuiltHouse House(Transform parent, string name, params (TkBlockType type, TkBlockMaterial material, TkBlockShape shape)[] levels)
        {
            GameObject house = Node(name, parent, typeof(TkPrebuiltHouse));
            Set(house.GetComponent<TkPrebuiltHouse>(), "levels", levels.Select((level, i) =>
            {
                // Level centres rise by one tile per level: y = 2 * (i + 0.5) gives 1, 3 and 5.
                Transform levelTransform = Node(name + "_Level_" + i, house.transform, new Vector3(0f, TileSize * (i + 0.5f), 0f)).transform;
                for (int corner = 0; corner < 4; corner++)
                {
                    // Bits 0 and 1 of the corner pick the x and z signs, and the result is scaled
                    // by 1. So the corners land at (±1, 0, ±1), the centres of the four middle
                    // tiles.
                    Vector3 position = new Vector3((corner & 1) == 0 ? -1f : 1f, 0f, (corner & 2) == 0 ? -1f : 1f) * (TileSize * 0.5f);
                    TkPrebuiltPoint point = Node("Point_" + corner, levelTransform, position, typeof(TkPrebuiltPoint)).GetComponent<TkPrebuiltPoint>();
                    Set(point, "blockType", level.type);
                    Set(point, "blockMaterial", level.material);
                    Set(point, "blockShape", level.shape);
                }
                return levelTransform;
            }).ToArray());
            // Each house starts inactive.
            house.SetActive(false);
            return house.GetComponent<TkPrebuiltHouse>();
        }

        #endregion prebuilt houses

        #region parts

        /// <summary>
        /// An array of a serialized class a script keeps private, an element per block material with the
        /// fields given for it.
        /// </summary>
        private static Array PerMaterial(Type owner, string nestedType, Func<TkBlockMaterial, int, (string, object)[]> fields)
        {
            // The nested class must be non-public and named exactly as given. Otherwise the lookup
            // returns null and Array.CreateInstance throws.
            Type type = owner.GetNestedType(nestedType, System.Reflection.BindingFlags.NonPublic);
            // There is always one element per material, in Materials order, and fields gets each
            // material with its index.
            Array array = Array.CreateInstance(type, Materials.Length);
            for (int i = 0; i < Materials.Length; i++)
            {
                array.SetValue(NewSerialized(type, fields(Materials[i], i)), i);
            }
            return array;
        }

        /// <summary>
        /// A box trigger on the general trigger layer, which the cameras' touches pass through.
        /// </summary>
        private static GameObject Trigger(string name, Transform parent, Vector3 position, Vector3 size, params Type[] scripts)
        {
            // Each listed script is added after the collider, on the same object.
            GameObject go = Box(Node(name, parent, position), size, TriggerLayer);
            foreach (Type script in scripts)
            {
                go.AddComponent(script);
            }
            return go;
        }

        /// <summary>
        /// By default the collider is a trigger. Callers pass false only for solid bodies, such as
        /// the normal look of a block.
        /// </summary>
        private static GameObject Box(GameObject go, Vector3 size, int layer, bool trigger = true)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            go.layer = layer;
            return go;
        }

        /// <summary>
        /// A blank mesh drawn with a material of that name.
        /// </summary>
        private static GameObject Mesh(GameObject go, string material)
        {
            go.AddComponent<MeshFilter>();
            // The material is set as sharedMaterial.
            go.AddComponent<MeshRenderer>().sharedMaterial = BlankMaterial(material);
            return go;
        }

        private static T SoundHelper<T>(string name, Transform parent, string[] sounds) where T : TkSoundHelper
        {
            GameObject go = Node(name, parent, typeof(T));
            // Every sound name is registered with the same value of 1.
            Sounds(go.GetComponent<SoundPlayer>(), 1f, sounds);
            return go.GetComponent<T>();
        }

        /// <summary>
        /// A mesh whose material blends from its default colour to a target colour.
        /// </summary>
        private static TkColorChangingMesh ColourMesh(string name, Transform parent)
        {
            TkColorChangingMesh mesh = Node(name, parent, typeof(TkColorChangingMesh)).GetComponent<TkColorChangingMesh>();
            Material material = BlankMaterial(name);
            // Both colours start white, so the blend shows no change until something sets another
            // target colour.
            material.SetColor("_DefaultColor", Color.white);
            material.SetColor("_TargetColor", Color.white);
            Set(mesh, "targetMaterial", material);
            return mesh;
        }

        private static TkConveyorBelt Conveyor(string name, Transform parent, Type type)
        {
            // Every conveyor is placed at (0, 3, -3) under its parent.
            TkConveyorBelt belt = (TkConveyorBelt)Node(name, parent, new Vector3(0f, 3f, -3f)).AddComponent(type);
            Set(belt, "converyorBeltMaterial", BlankMaterial(name));
            return belt;
        }

        /// <summary>
        /// Adds a particle player of type T: a default effect (None for none) and named effects, each a
        /// blank particle system.
        /// </summary>
        private static T Particles<T>(GameObject go, TkParticleEnum defaultEffect, params TkParticleEnum[] names) where T : TkParticlePlayer
        {
            T player = go.AddComponent<T>();
            // None gives an empty ParticlePrefab with nothing assigned, instead of a cached
            // effect.
            Set(player, "defaultParticlePrefab", defaultEffect == TkParticleEnum.None ? new ParticlePrefab() : Particle(defaultEffect, false));
            Set(player, "particlePrefabs", names.Select(name => Particle(name, false)).ToArray());
            return player;
        }

        /// <summary>
        /// A named effect; a one-off effect (shown at a place by the general particle helper) destroys
        /// itself once played.
        /// </summary>
        private static ParticlePrefab Particle(TkParticleEnum name, bool oneOff)
        {
            // A looping effect and a one-off effect of the same name are cached separately. For
            // example General_Poof and General_Poof_OneOff are two different entries.
            string key = name + (oneOff ? "_OneOff" : string.Empty);
            ParticleSystem effect;
            // The cache lives for one Build call, so all players in that build that ask for the
            // same key share a single prefab.
            if (!effects.TryGetValue(key, out effect))
            {
                GameObject prefab = StandInPlayer.NewPrefab("Particle_" + key);
                effect = prefab.AddComponent<ParticleSystem>();
                // One-off effects do not loop, and they destroy themselves 2 seconds after a play
                // lasting 1 second.
                effect.loop = !oneOff;
                effect.duration = 1f;
                if (oneOff)
                {
                    prefab.AddComponent<AutoDestroyer>().lifeTime = 2f;
                }
                effects[key] = effect;
            }
            // A new ParticlePrefab is made on each call, and only the particle system behind it is
            // shared.
            ParticlePrefab particle = new ParticlePrefab();
            Set(particle, "name", name);
            Set(particle, "prefab", effect);
            return particle;
        }

        #endregion parts
    }
}
