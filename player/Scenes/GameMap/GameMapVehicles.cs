using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkVehiclesManager VehiclesManager;
    }

    /// <summary>
    /// The game scene's vehicles: the vehicles manager with its map touch collider (MapGround) and
    /// navigation agent, and the seven vehicles parked in a row south of the grid, facing it
    /// (Vehicle_Bulldozer ... Vehicle_CleaningTruck), each with its driver (an animal prefab).
    /// </summary>
    public static class GameMapVehicles
    {
        /// <summary>
        /// Where the row of parked vehicles starts (the bulldozer) and the gap between two vehicles.
        /// </summary>
        private static readonly Vector3 FirstParking = new Vector3(-21f, 0.6f, -16f);
        private const float ParkingGap = 7f;

        /// <summary>
        /// A vehicle's solid body; its trigger is a little bigger and its touch box bigger still, so a
        /// tap on a vehicle finds its touch box first.
        /// </summary>
        private static readonly Vector3 BodySize = new Vector3(2.6f, 2f, 4.6f);

        private static Dictionary<TkParticleEnum, ParticleSystem> particles;

        public static void Build(GameMapContext map)
        {
            particles = new Dictionary<TkParticleEnum, ParticleSystem>();
            GameObject managerObject = Node("VehiclesManager", null);
            Node("NavigationAgent", managerObject.transform, typeof(NavMeshAgent), typeof(TkVehicleNavigationAgent)).GetComponent<NavMeshAgent>().speed = 40f;

            TkVehicle[] vehicles =
            {
                Bulldozer(Parking(0)),
                Crane(Parking(1)),
                DumpTruck(Parking(2)),
                WreckingBall(Parking(3)),
                Tank(Parking(4)),
                Drill(Parking(5)),
                CleaningTruck(Parking(6))
            };

            TkVehiclesManager manager = managerObject.AddComponent<TkVehiclesManager>();
            Set(manager, "vehicles", vehicles);
            Set(manager, "vehicleMapTouchHelper", MapTouch(managerObject.transform));
            map.VehiclesManager = manager;
        }

        private static Vector3 Parking(int index)
        {
            return FirstParking + new Vector3(ParkingGap * index, 0f, 0f);
        }

        /// <summary>
        /// The ground that taps land on (layer Map), under the first of the shapes the tutorial switches
        /// it between: the whole map, and smaller areas around the grid for the wrecking ball and dump
        /// truck steps.
        /// </summary>
        private static TkVehicleMapTouchHelper MapTouch(Transform manager)
        {
            Transform shapes = Node("MapColliderShapes", manager).transform;
            Type changer = typeof(TkVehicleMapTouchHelper).GetNestedType("MapColliderChanger", System.Reflection.BindingFlags.NonPublic);
            (TkMapColliderTypes type, float scale)[] kinds = { (TkMapColliderTypes.Default, 1f), (TkMapColliderTypes.WreckingBallTutorial, 0.2f), (TkMapColliderTypes.DumpTruckTutorial, 0.3f) };
            Array options = Array.CreateInstance(changer, kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                Transform shape = Node("MapCollider_" + kinds[i].type, shapes).transform;
                shape.localScale = new Vector3(kinds[i].scale, 1f, kinds[i].scale);
                options.SetValue(NewSerialized(changer, ("transformToCopy", shape), ("type", kinds[i].type)), i);
            }
            // The box's top lies just under the ground plane, so resting bodies do not touch it.
            GameObject ground = Box("MapGround", shapes.GetChild(0), Vector3.zero, new Vector3(0f, -0.55f, 0f), new Vector3(300f, 1f, 300f), false, "Map", typeof(DPRaycastReceiver), typeof(TkVehicleMapTouchHelper));
            TkVehicleMapTouchHelper touchHelper = ground.GetComponent<TkVehicleMapTouchHelper>();
            Set(touchHelper, "raycastReceiver", ground.GetComponent<DPRaycastReceiver>());
            Set(touchHelper, "mapColliderOptions", options);
            return touchHelper;
        }

        #region vehicles

        private static TkVehicle Bulldozer(Vector3 position)
        {
            TkBulldozer bulldozer = Vehicle<TkBulldozer>("Bulldozer", position, typeof(TkVehicleChainWheels), typeof(TkBearSoundHelper));
            Set(bulldozer.GetComponent<TkVehicleChainWheels>(), "rollBeltMaterial", BlankMaterial("BulldozerBelt"));
            Transform blade = Node("Blade", bulldozer.transform, new Vector3(0f, 0.3f, 2.8f)).transform;
            Sound<TkVehicleSoundHelper>(bulldozer, "bulldozer", "sfx_bulldozer_shovel");
            Particles<TkParticleBulldozerHelper>(bulldozer, (TkParticleEnum.Vehicle_Bulldozer_Dust, blade));
            return bulldozer;
        }

        /// <summary>
        /// The crane: its arm turns on top and reaches 8 units forward; the clamp hangs at its end.
        /// </summary>
        private static TkVehicle Crane(Vector3 position)
        {
            TkCrane crane = Vehicle<TkCrane>("Crane", position, typeof(TkVehicleAnimationWheels), typeof(TkElephantSoundHelper));
            GameObject arm = Node("Crane_Arm", crane.transform, new Vector3(0f, 2f, 0f));
            GameObject suspension = Node("Crane_Suspension", arm.transform, new Vector3(0f, 1f, 4f));
            GameObject clamp = Box("Crane_Clamp", arm.transform, new Vector3(0f, 3f, 8f), Vector3.zero, new Vector3(1f, 1f, 1f), true, "Default", typeof(TkCraneClampHelper));
            GameObject chain = Node("Crane_Chain", clamp.transform, new Vector3(0f, 0.5f, 0f));
            TkCraneClampHelper clampHelper = clamp.GetComponent<TkCraneClampHelper>();
            Set(clampHelper, "clampOffsetPositon", new Vector3(0f, -1f, 0f));
            Set(clampHelper, "chainTrans", chain.transform);
            Set(clampHelper, "clampCenterTrans", clamp.transform);
            TkCraneArmHelper armHelper = arm.AddComponent<TkCraneArmHelper>();
            Set(armHelper, "clampObject", clamp);
            Set(armHelper, "suspensionObject", suspension);
            Sound<TkCraneSoundHelper>(crane, "crane", "sfx_crane_grab");
            Particles<TkParticleCraneHelper>(crane, (TkParticleEnum.Vehicle_Crane_PromptLine, clamp.transform));
            return crane;
        }

        /// <summary>
        /// The dump truck: a container of twelve half-size block points in two levels behind the cab,
        /// filled through its trigger (off until a spawning machine opens it) and tipped out 3.5 units
        /// behind the truck.
        /// </summary>
        private static TkVehicle DumpTruck(Vector3 position)
        {
            TkDumpTruck truck = Vehicle<TkDumpTruck>("DumpTruck", position, typeof(TkVehicleAnimationWheels), typeof(TkCowSoundHelper),
                Clip("An_DumpTruck_Up", 1f, false), Clip("An_DumpTruck_Down", 1f, false));
            GameObject container = Box("DumpTruck_Container", truck.transform, new Vector3(0f, 1.6f, -0.8f), new Vector3(0f, 0.5f, 0f), new Vector3(2.4f, 1.5f, 3f), true, "Default", typeof(TkDumpTruckStorageContainer));
            container.GetComponent<BoxCollider>().enabled = false;
            TkDumpTruckStorageContainer storage = container.GetComponent<TkDumpTruckStorageContainer>();
            Set(storage, "storagePoints", Points("DumpTruck_Point_", container.transform, 2, 3, 2));
            Set(storage, "targetDumpingPoint", Node("DumpTruck_DumpingPoint", container.transform, new Vector3(0f, 0f, -3.5f)).transform);
            Set(truck, "blockContainer", storage);
            Set(truck, "machineTargetDroppingPoint", Node("DumpTruck_DroppingPoint", truck.transform, new Vector3(0f, 4f, -0.8f)).transform);
            Sound<TkDumpTruckSoundHelper>(truck, "dump_truck");
            Particles<TkParticleDumpTruckHelper>(truck);
            return truck;
        }

        /// <summary>
        /// The wrecking ball: the ball hangs 7 units out on the arm; swinging it opens a 4-unit trigger
        /// around it (its size is the trigger's scale).
        /// </summary>
        private static TkVehicle WreckingBall(Vector3 position)
        {
            TkWreckingBall wreckingBall = Vehicle<TkWreckingBall>("WreckingBall", position, typeof(TkVehicleAnimationWheels), typeof(TkHippoSoundHelper),
                Clip("An_WreckingBall_Hit", 1.5f, false));
            GameObject arm = Node("WreckingBall_Arm", wreckingBall.transform, new Vector3(0f, 2f, 0f), typeof(TkWreckingBallArmHelper));
            GameObject ball = Node("WreckingBall_Ball", arm.transform, new Vector3(0f, 1f, 7f));
            SphereCollider ballCollider = ball.AddComponent<SphereCollider>();
            ballCollider.radius = 1f;
            TkBallObject ballObject = ball.AddComponent<TkBallObject>();
            SetEnum(ballObject, "wreckingObjectType", "WreckingBall_Ball");
            GameObject trigger = Box("WreckingBall_BallTrigger", ball.transform, Vector3.zero, Vector3.zero, Vector3.one, true, "Default");
            trigger.transform.localScale = Vector3.zero;
            Set(wreckingBall, "ballObject", ballObject);
            Set(wreckingBall, "ballColliderTrigger", trigger.GetComponent<BoxCollider>());
            Sound<TkWreckingBallSoundHelper>(wreckingBall, "wrecking_ball");
            Particles<TkParticleWreckingBallHelper>(wreckingBall);
            return wreckingBall;
        }

        /// <summary>
        /// The tank: the turret turns, the gun fires the one shell (a pooled object that waits under the
        /// map) from a muzzle 4 units out, beyond the tank's own colliders.
        /// </summary>
        private static TkVehicle Tank(Vector3 position)
        {
            TkTank tank = Vehicle<TkTank>("Tank", position, typeof(TkVehicleChainWheels), typeof(TkRacconSoundHelper),
                Clip("An_Tank_Shoot", 1f, false));
            Set(tank.GetComponent<TkVehicleChainWheels>(), "rollBeltMaterial", BlankMaterial("TankBelt"));
            GameObject turret = Node("Tank_Turret", tank.transform, new Vector3(0f, 1f, 0f), typeof(TkTankArmHelper));
            GameObject gun = Node("Tank_Gun", turret.transform, new Vector3(0f, 0.2f, 1f), typeof(TkTankGun));
            Transform muzzle = Node("Tank_Muzzle", gun.transform, new Vector3(0f, 0f, 4f)).transform;
            TkTankGun tankGun = gun.GetComponent<TkTankGun>();
            Set(tankGun, "bulletSpawnTransform", muzzle);
            Set(tankGun, "tankBullet", TankBullet());
            Set(tank, "armHelper", turret.GetComponent<TkTankArmHelper>());
            Set(tank, "tankGun", tankGun);
            Sound<TkTankSoundHelper>(tank, "tank", "sfx_tank_shoot");
            Particles<TkParticleVehicleHelper>(tank, (TkParticleEnum.Vehicle_Tank_Bullet, muzzle), (TkParticleEnum.Vehicle_Tank_Muzzle, muzzle));
            IapObject(tank, TkIAPObjectType.Tank);
            return tank;
        }

        /// <summary>
        /// The shell: a body without gravity with a trigger sphere (the first, which grows into the
        /// blast) and a solid sphere for the collision helper, on layer TankBullet.
        /// </summary>
        private static TkTankBullet TankBullet()
        {
            GameObject bullet = Node("TankBullet", null, new Vector3(0f, -50f, 0f));
            bullet.layer = LayerMask.NameToLayer("TankBullet");
            bullet.AddComponent<Rigidbody>().useGravity = false;
            bullet.AddComponent<SphereCollider>().isTrigger = true;
            bullet.AddComponent<SphereCollider>();
            bullet.AddComponent<TkSoundHelper>();
            TkTankBullet tankBullet = bullet.AddComponent<TkTankBullet>();
            Set(tankBullet, "collisionHelper", bullet.AddComponent<TkTankBulletCollisionHelper>());
            Set(tankBullet, "soundHelper", bullet.GetComponent<TkSoundHelper>());
            Set(tankBullet, "bulletObject", Node("TankBullet_Shell", bullet.transform));
            Set(tankBullet, "bulletColors", new[] { Color.red, Color.yellow });
            Set(tankBullet, "bulletMaterial", BlankMaterial("TankBullet"));
            return tankBullet;
        }

        /// <summary>
        /// The drill: one drill bit on a turning arm, a trigger 3.5 units ahead of the arm's pivot.
        /// </summary>
        private static TkVehicle Drill(Vector3 position)
        {
            TkDrill drill = Vehicle<TkDrill>("Drill", position, typeof(TkVehicleAnimationWheels), typeof(TkMoleSoundHelper),
                Clip("An_Drill_Drilling", 0.5f, true));
            GameObject arm = Node("Drill_Arm", drill.transform, new Vector3(0f, 1f, 0f), typeof(TkDrillArmHelper));
            GameObject bit = Box("Drill_Bit", arm.transform, new Vector3(0f, 0f, 3.5f), Vector3.zero, new Vector3(1.5f, 1.5f, 2f), true, "Default", typeof(TkDrillObject));
            SetEnum(bit.GetComponent<TkDrillObject>(), "wreckingObjectType", "Drill");
            Set(drill, "drillObject", new[] { bit.GetComponent<TkDrillObject>() });
            Sound<TkDrillSoundHelper>(drill, "drill", "sfx_drill_drill");
            Particles<TkParticleVehicleHelper>(drill, (TkParticleEnum.Vehicle_Drill_Drilling, bit.transform));
            IapObject(drill, TkIAPObjectType.Drill);
            return drill;
        }

        /// <summary>
        /// The cleaning truck: a vacuum trigger in front that widens while vacuuming, and a container of
        /// four block points behind with a door, tipped out 3 units behind each point.
        /// </summary>
        private static TkVehicle CleaningTruck(Vector3 position)
        {
            TkCleaningTruck truck = Vehicle<TkCleaningTruck>("CleaningTruck", position, typeof(TkVehicleAnimationWheels), typeof(TkPandaSoundHelper),
                Clip("An_Vehicle_Widen", 0.5f, false), Clip("An_Vehicle_GoBack", 0.5f, false), Clip("An_Vehicle_Driving_Normal", 1f, true), Clip("An_Vehicle_Driving_Widen", 1f, true));
            GameObject container = Node("CleaningTruck_Container", truck.transform, new Vector3(0f, 1.6f, -1f), typeof(TkCleaningTruckContainer));
            TkCleaningTruckContainer storage = container.GetComponent<TkCleaningTruckContainer>();
            Set(storage, "door", Node("CleaningTruck_Door", container.transform, new Vector3(0f, 0.5f, -1.5f)).transform);
            Set(storage, "storagePoints", Points("CleaningTruck_Point_", container.transform, 2, 2, 1));
            Set(storage, "targetDumpingPoint", Node("CleaningTruck_DumpingPoint", container.transform, new Vector3(0f, 0f, -3f)).transform);
            GameObject vacuum = Box("CleaningTruck_Vacuum", truck.transform, new Vector3(0f, 0f, 3.5f), new Vector3(0f, 0.5f, 0f), new Vector3(4f, 2f, 3f), true, "Default", typeof(TkCleaningTruckVacuum), typeof(TkScalableCollider));
            Set(vacuum.GetComponent<TkCleaningTruckVacuum>(), "destroyPos", Node("CleaningTruck_VacuumMouth", vacuum.transform, new Vector3(0f, 0f, -1f)).transform);
            TkScalableCollider scalable = vacuum.GetComponent<TkScalableCollider>();
            Set(scalable, "scaledSize", new Vector3(2f, 1f, 1f));
            Set(scalable, "scaledPosition", new Vector3(0f, 0f, 3.5f));
            Set(truck, "container", storage);
            Set(truck, "vacuum", vacuum.GetComponent<TkCleaningTruckVacuum>());
            Set(truck, "scalableColliders", new[] { scalable });
            Sound<TkCleaningTruckSoundHelper>(truck, "clean", "sfx_brush_rotate", "sfx_clean_water", "sfx_clean_suck");
            Particles<TkParticleCleaningTruckHelper>(truck, (TkParticleEnum.Vehicle_CleaningTruck_Spray_Left, vacuum.transform),
                (TkParticleEnum.Vehicle_CleaningTruck_Spray_Right, vacuum.transform), (TkParticleEnum.Vehicle_CleaningTruck_Vacuum, vacuum.transform),
                (TkParticleEnum.Vehicle_CleaningTruck_DiscSpray_Combined, vacuum.transform));
            IapObject(truck, TkIAPObjectType.CleaningTruck);
            return truck;
        }

        #endregion vehicles

        #region parts

        /// <summary>
        /// What every vehicle has: on its root the body (Rigidbody, the trigger on layer
        /// VehicleTriggerCol with its helper, the wheels, the controller, the animation); children for
        /// the solid body (layer TruckCollidible), the touch box (layer VehicleTouch), the driver's
        /// seat and the active circle; the driver prefab and the shared material.
        /// </summary>
        private static T Vehicle<T>(string type, Vector3 position, Type wheels, Type driverSound, params AnimationClip[] clips) where T : TkVehicle
        {
            GameObject root = Box("Vehicle_" + type, null, position, new Vector3(0f, 0.9f, 0f), BodySize + new Vector3(0.4f, 0.4f, 0.4f), true, "VehicleTriggerCol",
                typeof(Rigidbody), typeof(TkVehicleTriggerColliderHelper), wheels);
            Rigidbody body = root.GetComponent<Rigidbody>();
            body.useGravity = false;
            body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            List<AnimationClip> all = new List<AnimationClip> { Clip("An_Vehicle_Driving", 1f, true) };
            all.AddRange(clips);
            Animations(root, all.ToArray());
            TkVehicleController controller = root.AddComponent<TkVehicleController>();
            Set(controller, "vehicleWheels", root.GetComponent(wheels));
            Set(controller, "movementSettings", new TkVehicleMovementSettings());
            T vehicle = root.AddComponent<T>();

            GameObject solid = Box("Vehicle_" + type + "_Body", root.transform, Vector3.zero, new Vector3(0f, 0.9f, 0f), BodySize, false, "TruckCollidible");
            GameObject touch = Box("Vehicle_" + type + "_Touch", root.transform, Vector3.zero, new Vector3(0f, 1.5f, 0f), new Vector3(4f, 4f, 6f), true, "VehicleTouch", typeof(DPRaycastReceiver));
            GameObject circle = Node("Vehicle_" + type + "_ActiveCircle", root.transform);
            circle.SetActive(false);
            Material material = BlankMaterial(type + "Shared");
            material.SetFloat("_Alpha", 0f);
            Set(vehicle, "raycastReceiver", touch.GetComponent<DPRaycastReceiver>());
            Set(vehicle, "driverSeat", Node("Vehicle_" + type + "_DriverSeat", root.transform, new Vector3(0f, 2f, 0.8f)).transform);
            Set(vehicle, "vehicleDriverPrefab", DriverPrefab(type, driverSound));
            Set(vehicle, "vehicleActiveCircle", circle);
            Set(vehicle, "vehicleSharedMaterial", material);
            Set(vehicle, "vehicleCollidibleCollider", new List<Collider> { solid.GetComponent<Collider>() });
            return vehicle;
        }

        /// <summary>
        /// The driver, an animal on the seat: its trigger (on its own kinematic body, so the vehicle's
        /// scripts do not hear it) finds the animals around the vehicle.
        /// </summary>
        private static GameObject DriverPrefab(string type, Type animalSound)
        {
            GameObject driver = StandInPlayer.NewPrefab("Driver_" + type);
            driver.layer = LayerMask.NameToLayer("GeneralTrigger");
            Rigidbody body = driver.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            SphereCollider sphere = driver.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 8f;
            driver.AddComponent(animalSound);
            driver.AddComponent<TkDriverTriggerHelper>();
            driver.AddComponent<TkDriver>();
            Animations(driver, Clip("An_Animal_OnVehicleIdle", 2f, true), Clip("An_Animal_OnVehicleDriving", 1f, true), Clip("An_Animal_OnVehicleHorn", 1f, false),
                Clip("An_Animal_OnVehicleWaveLeft", 1.5f, false), Clip("An_Animal_OnVehicleWaveRight", 1.5f, false), Clip("An_Animal_OnVehicleWaveStandUp", 2f, false));
            return driver;
        }

        /// <summary>
        /// The vehicle's sound child: its engine (looping), horn, reversing beep and the extra sounds.
        /// </summary>
        private static void Sound<T>(TkVehicle vehicle, string key, params string[] extra) where T : TkVehicleSoundHelper
        {
            SoundPlayer player = Node(vehicle.name + "_Sound", vehicle.transform, typeof(T)).GetComponent<SoundPlayer>();
            player.sounds.Add(new SoundClip { name = "sfx_" + key + "_engine", length = 2f, loop = true });
            Sounds(player, 1f, "sfx_" + key + "_horn", "sfx_vehicle_backwards");
            Sounds(player, 1f, extra);
        }

        /// <summary>
        /// The vehicle's particle child: the tire smoke, the tutorial's direction arrow, the washing
        /// bubbles and stars, the mud and water trails (left in the world where the vehicle drives)
        /// and the vehicle's own effects at their points.
        /// </summary>
        private static void Particles<T>(TkVehicle vehicle, params (TkParticleEnum name, Transform at)[] extra) where T : TkParticleVehicleHelper
        {
            T helper = Node(vehicle.name + "_Particles", vehicle.transform).AddComponent<T>();
            Transform arrow = Node(vehicle.name + "_ArrowPoint", vehicle.transform).transform;
            Transform trail = Node(vehicle.name + "_TrailPoint", vehicle.transform, new Vector3(0f, -0.5f, -2f)).transform;
            List<ParticlePrefab> list = new List<ParticlePrefab>
            {
                Particle(TkParticleEnum.Vehicle_TireSmoke, null), Particle(TkParticleEnum.vehicle_DirectionArrow, arrow),
                Particle(TkParticleEnum.Vehicle_Bubbles, null), Particle(TkParticleEnum.Vehicle_Stars, null)
            };
            foreach ((TkParticleEnum name, Transform at) in extra)
            {
                list.Add(Particle(name, at));
            }
            Type moveable = typeof(TkParticleVehicleHelper).GetNestedType("MoveableParticle", System.Reflection.BindingFlags.NonPublic);
            Array trails = Array.CreateInstance(moveable, 2);
            trails.SetValue(NewSerialized(moveable, ("name", TkParticleEnum.Vehicle_MudTrail), ("prefab", ParticleAsset(TkParticleEnum.Vehicle_MudTrail)), ("sceneTransform", trail)), 0);
            trails.SetValue(NewSerialized(moveable, ("name", TkParticleEnum.Vehicle_WaterTrail), ("prefab", ParticleAsset(TkParticleEnum.Vehicle_WaterTrail)), ("sceneTransform", trail)), 1);
            Set(helper, "defaultParticlePrefab", new ParticlePrefab());
            Set(helper, "particlePrefabs", list.ToArray());
            Set(helper, "moveableParticles", trails);
        }

        private static ParticlePrefab Particle(TkParticleEnum name, Transform at)
        {
            return (ParticlePrefab)NewSerialized(typeof(ParticlePrefab), ("name", name), ("prefab", ParticleAsset(name)), ("sceneTransform", at));
        }

        /// <summary>
        /// One particle prefab asset per effect.
        /// </summary>
        private static ParticleSystem ParticleAsset(TkParticleEnum name)
        {
            ParticleSystem asset;
            if (!particles.TryGetValue(name, out asset))
            {
                asset = StandInPlayer.NewPrefab("Particle_" + name).AddComponent<ParticleSystem>();
                asset.loop = false;
                asset.duration = 1f;
                particles[name] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Block points in levels of rows by columns, one unit apart (blocks ride at half size).
        /// </summary>
        private static Transform[] Points(string prefix, Transform container, int rows, int columns, int levels)
        {
            List<Transform> points = new List<Transform>();
            for (int level = 0; level < levels; level++)
            {
                for (int row = 0; row < rows; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        Vector3 at = new Vector3(row - (rows - 1) * 0.5f, level, column - (columns - 1) * 0.5f);
                        points.Add(Node(prefix + points.Count, container, at).transform);
                    }
                }
            }
            return points.ToArray();
        }

        /// <summary>
        /// The purchase lock of an IAP vehicle: a tap on the locked vehicle finds the store trigger (a
        /// box a little bigger than its touch box) and opens the store; buying it plays the unlock
        /// effect. The environment part gives it its gate and animals.
        /// </summary>
        private static void IapObject(TkVehicle vehicle, TkIAPObjectType type)
        {
            GameObject store = Box(vehicle.name + "_StoreTrigger", vehicle.transform, Vector3.zero, new Vector3(0f, 1.5f, 0f), new Vector3(4.4f, 4.4f, 6.4f), true, "VehicleTouch",
                typeof(DPRaycastReceiver), typeof(TkIAPStoreTrigger));
            TkParticlePlayer unlock = Node(vehicle.name + "_UnlockParticle", vehicle.transform).AddComponent<TkParticlePlayer>();
            Set(unlock, "defaultParticlePrefab", new ParticlePrefab());
            Set(unlock, "particlePrefabs", new[] { Particle(TkParticleEnum.IAP_Unlock, null) });
            TkIAPObject iapObject = vehicle.gameObject.AddComponent<TkIAPObject>();
            Set(iapObject, "iapObjectType", type);
            Set(iapObject, "IAPStoreTriggerCollider", store.GetComponent<TkIAPStoreTrigger>());
            Set(iapObject, "unlockParticle", unlock);
        }

        /// <summary>
        /// An object with a box collider (added before the other components, which may look for it) on
        /// the named layer.
        /// </summary>
        private static GameObject Box(string name, Transform parent, Vector3 position, Vector3 center, Vector3 size, bool trigger, string layer, params Type[] components)
        {
            GameObject go = Node(name, parent, position);
            go.layer = LayerMask.NameToLayer(layer);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        #endregion parts
    }
}
