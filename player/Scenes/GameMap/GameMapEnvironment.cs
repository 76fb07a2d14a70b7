/*
 * Builds the game map's environment under one "Environment" root and stores its managers on the
 * GameMapContext. Build makes the shared blank particle effect first, then the map objects grouped
 * under their manager components, the animals with their waypoints, and empty gate and IAP
 * managers. It defers two steps through map.Defer: registering the environment sounds and wiring
 * the locked items. Those steps read EnvironmentManager, MachineIapObjects and VehiclesManager,
 * which Build itself does not fill. Every component is configured by setting its fields by name
 * through Set and NewSerialized, so the strings passed must match the components' field names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        /// <summary>
        /// Filled by GameMapEnvironment.Build. BuildLockedItems later reads GateManager and
        /// IapObjectsManager, so both must exist before that deferred step runs.
        /// </summary>
        public TkAnimalsManager AnimalsManager;
        public TkGateManager GateManager;
        public TkIAPObjectsManager IapObjectsManager;

        /// <summary>
        /// The map object managers (trees, bushes, ... and the other objects), for
        /// TkEnvironmentManager.mapObjectManagers.
        /// </summary>
        public List<TkEnvironmentObjectManager> EnvironmentObjectManagers;
    }

    /// <summary>
    /// The game scene's objects around the map (each reacts when a vehicle drives into it), its animals
    /// with their waypoints, the gates and the locked items with their store triggers and coins.
    /// </summary>
    public static class GameMapEnvironment
    {
        /// <summary>
        /// What the environment's sound player (the world part's) plays for the objects here.
        /// </summary>
        private static readonly string[] EnvironmentSounds =
        {
            "sfx_tree_hit", "sfx_bush_shuffle", "sfx_stone_hit", "sfx_grass_hit", "sfx_crater_hit", "sfx_crater_eruption",
            "sfx_volcano_crater", "sfx_dinosaur_hit", "sfx_dinosaur_roar", "sfx_ufo_lands", "sfx_ufo_hit", "sfx_ufo_start_engine",
            "sfx_ufo_flyAway", "sfx_barrel_hit", "sfx_box_hit", "sfx_bird_chirp", "sfx_mud_splash", "sfx_water_splash",
            "sfx_manhole_eruption", "sfx_kids_scream", "sfx_manhole_lands", "sfx_ramp_jump", "sfx_ramp_land", "sfx_bananaOil_slip",
            "sfx_football_hit", "sfx_football_goal", "sfx_fireworks", "sfx_football_fail", "sfx_football_cheer", "sfx_gate_open",
            "sfx_tank_explosion"
        };

        /// <summary>
        /// What a purchase unlocks besides the item: its gate and the animals of its area. The gate closes the
        /// item's place, walled round on its other sides: the gate's offset from the item, the way it faces
        /// (out of the place), its width (the place's) and the place's depth behind it.
        /// </summary>
        private static readonly Dictionary<TkIAPObjectType, (GateTarget gate, TkPointType animals, Vector3 gateAt, Vector3 facing, float width, float depth)> Unlocks =
            new Dictionary<TkIAPObjectType, (GateTarget, TkPointType, Vector3, Vector3, float, float)>
        {
            { TkIAPObjectType.PaintingMachine, (GateTarget.IAP_PaintingMachine, TkPointType.NextToPaintingMachine, new Vector3(7.5f, 0f, 6f), Vector3.right, 7f, 15f) },
            { TkIAPObjectType.WashingStation, (GateTarget.IAP_WashingStation, TkPointType.NextToWashingStation, new Vector3(0f, 0f, -6.5f), Vector3.back, 8f, 12f) },
            { TkIAPObjectType.RoofMachine, (GateTarget.IAP_RoofMachine, TkPointType.NextToRoofMachine, new Vector3(0f, 0f, -9.5f), Vector3.back, 18f, 9f) },
            { TkIAPObjectType.Tank, (GateTarget.IAP_Tank, TkPointType.None, new Vector3(0f, 0f, 4f), Vector3.forward, 7f, 7f) },
            { TkIAPObjectType.Drill, (GateTarget.IAP_Drill, TkPointType.None, new Vector3(0f, 0f, 4f), Vector3.forward, 7f, 7f) },
            { TkIAPObjectType.CleaningTruck, (GateTarget.IAP_CleaningTruck, TkPointType.None, new Vector3(0f, 0f, 4f), Vector3.forward, 7f, 7f) }
        };

        /// <summary>
        /// The particle effect every particle player here instantiates (a blank one).
        /// </summary>
        private static ParticleSystem effect;

        /// <summary>
        /// Entry point. It fills the context's environment managers right away and queues the sound
        /// and locked-item steps on map.Defer.
        /// </summary>
        public static void Build(GameMapContext map)
        {
            // The effect must exist before any call to Particles, because every ParticlePrefab
            // made there points at this static field. A second Build replaces it for later players
            // only.
            GameObject effectPrefab = StandInPlayer.NewPrefab("Effect");
            effect = effectPrefab.AddComponent<ParticleSystem>();
            effect.loop = false;
            effect.duration = 1f;
            effect.playOnAwake = false;

            // Created with no parent. All the manager nodes below hang from this root, and the
            // wall groups of BuildLockedItems do too, through GateManager.transform.parent.
            Transform root = Node("Environment", null).transform;
            map.EnvironmentObjectManagers = BuildMapObjects(Node("MapObjects", root).transform);
            map.AnimalsManager = BuildAnimals(Node("Animals", root, typeof(TkAnimalsManager)));
            map.GateManager = Node("Gates", root, typeof(TkGateManager)).GetComponent<TkGateManager>();
            map.IapObjectsManager = Node("IAPObjects", root, typeof(TkIAPObjectsManager)).GetComponent<TkIAPObjectsManager>();
            // Deferred because it reaches into the EnvironmentManager's "soundPlayer" field, and
            // Build does not set that manager.
            map.Defer(() => Sounds(Get<TkSoundHelper>(map.EnvironmentManager, "soundPlayer").GetComponent<SoundPlayer>(), 1f, EnvironmentSounds));
            // Deferred because it needs MachineIapObjects and the vehicles, and it uses the gate
            // and IAP managers created just above.
            map.Defer(() => BuildLockedItems(map));
        }

        #region map objects

        /// <summary>
        /// The objects lie along straight lanes out from the vehicles' row (z = -16): west of the bulldozer
        /// (x = -21) the ones a hit sets off, south of it the barrel, box, puddles and banana; south of the
        /// wrecking ball (x = 0), past the garage, the piano, the manhole and the ramp; north of the crane
        /// (x = -14), past the block machine, the birds and the football field. A second mud puddle lies on
        /// the way east to the washing station.
        /// </summary>
        private static List<TkEnvironmentObjectManager> BuildMapObjects(Transform parent)
        {
            // Collected in creation order and returned for
            // TkEnvironmentObjectManager.mapObjectManagers. Each call to the lambda adds one more
            // manager.
            List<TkEnvironmentObjectManager> managers = new List<TkEnvironmentObjectManager>();
            Func<Type, Transform> manager = type =>
            {
                // The node is named after the type minus its first two characters, so
                // TkTreeManager gives a node named "TreeManager". Each manager type is requested
                // once here; requesting one twice would add a second manager to the list.
                GameObject go = Node(type.Name.Substring(2), parent, type);
                managers.Add((TkEnvironmentObjectManager)go.GetComponent(type));
                return go.transform;
            };

            // The hit objects on the west lane sit 5 apart, from x = -28 to -58. Their 3-wide
            // trigger boxes therefore leave 2 units of space between neighbours.
            HitObject(typeof(TkTree), manager(typeof(TkTreeManager)), "Tree_1", new Vector3(-28f, 0f, -16f), "Tree_Hit_1", "Tree_Hit_2");
            HitObject(typeof(TkBush), manager(typeof(TkBushManager)), "Bush_1", new Vector3(-33f, 0f, -16f), "Bush_Hit");
            HitObject(typeof(TkStone), manager(typeof(TkStoneManager)), "Stone_1", new Vector3(-38f, 0f, -16f), "Stone_Hit");
            HitObject(typeof(TkGrass), manager(typeof(TkGrassManager)), "Grass_1", new Vector3(-43f, 0f, -16f), "Grass_Hit");
            // The crater gets a smoke child 3 above it, with its own particle player holding only
            // Crater_Eruption. Its particleOnHit uses the same effect name.
            TkCrater crater = (TkCrater)HitObject(typeof(TkCrater), manager(typeof(TkCraterManager)), "Crater_1", new Vector3(-48f, 0f, -16f), "Crater_Hit");
            Set(crater, "smokeParticlePlayers", new[] { Particles(Node("Smoke", crater.transform, new Vector3(0f, 3f, 0f)), TkParticleEnum.Crater_Eruption) });
            Set(crater, "particleOnHit", TkParticleEnum.Crater_Eruption);
            // One shared manager holds the dinosaur, UFO, tree shaker, banana, piano, bird group
            // and football. The trees, bushes and other object kinds each get their own manager.
            Transform others = manager(typeof(TkOtherEnvironmentObjectManager));
            TkDinosaur dinosaur = (TkDinosaur)HitObject(typeof(TkDinosaur), others, "Dinosaur_1", new Vector3(-53f, 0f, -16f), "Dino_Hit", "Dino_Roar");
            // The dinosaur's animation collider is the 3x4x3 trigger box HitObject gave it.
            Set(dinosaur, "animationCollider", dinosaur.GetComponent<Collider>());
            BuildUfo(others, new Vector3(-58f, 0f, -16f));
            // The tree shaker is centered 8 past the UFO because its box is 8 wide. It spans x =
            // -70 to -62, clear of the UFO's -59.5 to -56.5.
            BuildTreeShaker(others, new Vector3(-66f, 0f, -16f));

            // The barrel and box are solid colliders on the Obstacle layer with a Rigidbody. Only
            // they, the ball and the follow birds carry rigid bodies.
            PhysicsObject(typeof(TkBarrel), manager(typeof(TkBarrelManager)), "Barrel_1", new Vector3(-21f, 0f, -24f));
            PhysicsObject(typeof(TkBox), manager(typeof(TkBoxManager)), "Box_1", new Vector3(-21f, 0f, -29f));
            Transform puddles = manager(typeof(TkPuddlesManager));
            // All three puddles are trigger boxes 1 high. The two on the bulldozer lane are 6x6, 8
            // apart along z; the eastern mud puddle is 8x8.
            Box("MudPuddle_1", puddles, new Vector3(-21f, 0f, -36f), new Vector3(6f, 1f, 6f), true, "GeneralTrigger", typeof(TkMudPuddle));
            Box("WaterPuddle_1", puddles, new Vector3(-21f, 0f, -44f), new Vector3(6f, 1f, 6f), true, "GeneralTrigger", typeof(TkWaterPuddle));
            Box("MudPuddle_2", puddles, new Vector3(30f, 0f, -24f), new Vector3(8f, 1f, 8f), true, "GeneralTrigger", typeof(TkMudPuddle));
            // The first spot is where the banana starts. Both spots, including the start, become
            // its spawn points.
            BuildBanana(others, new Vector3(-21f, 0f, -52f), new Vector3(-30f, 0f, -56f));

            BuildPiano(others, new Vector3(0f, 0f, -38f));
            Transform manholes = manager(typeof(TkManholeManager));
            // The colours go on the manhole manager, not on the manhole itself.
            Set(manholes.GetComponent<TkManholeManager>(), "randomColors", new List<Color> { Color.red, Color.yellow, Color.green });
            BuildManhole(manholes, new Vector3(0f, 0f, -60f));
            // The ramp's path runs 20 units further toward -z from here (see BuildRamp).
            BuildRamp(manager(typeof(TkRampManager)), new Vector3(0f, 0f, -68f));

            BuildBirdGroup(others, new Vector3(-14f, 0f, 34f));
            // The fly-away bird has its own TkBirdManager, while the bird group above goes under
            // the shared manager.
            BuildFlyAwayBird(manager(typeof(TkBirdManager)), new Vector3(-14f, 0f, 46f));
            BuildFootball(others, new Vector3(-14f, 0f, 90f));
            return managers;
        }

        /// <summary>
        /// An object that plays its next clip, a particle and a sound when a vehicle drives into it.
        /// </summary>
        private static TkInteractionOnHitPlayer HitObject(Type type, Transform parent, string name, Vector3 position, params string[] clips)
        {
            // A 3-wide, 4-high trigger on GeneralTrigger. The given type is added after the
            // collider, so the component is fetched back by that same type.
            GameObject go = Box(name, parent, position, new Vector3(3f, 4f, 3f), true, "GeneralTrigger", type);
            TkInteractionOnHitPlayer hit = (TkInteractionOnHitPlayer)go.GetComponent(type);
            // One clip is made per name, in the order given, and all get the same arguments. For
            // example, the dinosaur's object holds "Dino_Hit" then "Dino_Roar".
            Set(hit, "animationComponent", Animations(go, Array.ConvertAll(clips, clip => Clip(clip, 1f, false))));
            // No names are passed, so this player holds only the default prefab.
            Set(hit, "particlePlayer", Particles(go));
            Set(hit, "resetInteractionDelay", 1f);
            return hit;
        }

        /// <summary>
        /// A barrel or box: a body a vehicle knocks into, with a hit sound.
        /// </summary>
        private static void PhysicsObject(Type type, Transform parent, string name, Vector3 position)
        {
            // Not a trigger: the solid 1.5x2x1.5 box and the Rigidbody are added before the
            // object's own component.
            GameObject go = Box(name, parent, position, new Vector3(1.5f, 2f, 1.5f), false, "Obstacle", typeof(Rigidbody), type);
            Set(go.GetComponent(type), "checkForHitSound", true);
        }

        private static void BuildFlyAwayBird(Transform parent, Vector3 position)
        {
            // The root carries the trigger: a sphere of radius 8 on GeneralTrigger. The visible
            // bird is a child 2 units up, so moving it does not move the trigger.
            GameObject go = Node("FlyAwayBird_1", parent, position);
            go.layer = LayerMask.NameToLayer("GeneralTrigger");
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.GetComponent<SphereCollider>().radius = 8f;
            TkFlyAwayBird bird = go.AddComponent<TkFlyAwayBird>();
            GameObject body = Node("Bird", go.transform, new Vector3(0f, 2f, 0f));
            Set(bird, "birdTransform", body.transform);
            Set(bird, "birdAnimation", Animations(body, Clip("Bird_Fly", 1f, true)));
            Transform[] points = new Transform[3];
            for (int i = 0; i < points.Length; i++)
            {
                // The points rise along a diagonal: (0,2,0), (6,10,4), (12,18,8) in the bird
                // root's space.
                points[i] = Node("FlyPoint_" + (i + 1), go.transform, new Vector3(i * 6f, 2f + i * 8f, i * 4f)).transform;
            }
            // FlyPath is a non-public nested type, so the array is built through reflection. If
            // that nested type were renamed, GetNestedType would return null and
            // Array.CreateInstance would throw.
            Type pathType = typeof(TkFlyAwayBird).GetNestedType("FlyPath", BindingFlags.NonPublic);
            Array paths = Array.CreateInstance(pathType, 1);
            // A single path holding the three points.
            paths.SetValue(NewSerialized(pathType, ("points", points)), 0);
            Set(bird, "flyPaths", paths);
        }

        private static void BuildManhole(Transform parent, Vector3 position)
        {
            // A plain 3x1x3 trigger with no extra component. TkManhole is added later, once the
            // cover child it refers to exists.
            GameObject go = Box("Manhole_1", parent, position, new Vector3(3f, 1f, 3f), true, "GeneralTrigger");
            GameObject cover = Node("Cover", go.transform, typeof(MeshRenderer));
            cover.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial("Manhole");
            // Index 0 is the gentle blast and index 1 the crazy one. The particle player at the
            // end holds the same two names, so each animation's targetParticle can be found there.
            TkManholeAnimation gentle = new TkManholeAnimation();
            Set(gentle, "targetParticle", TkParticleEnum.Manhole_GentleBlast);
            TkManholeAnimation crazy = new TkManholeAnimation();
            Set(crazy, "targetParticle", TkParticleEnum.Manhole_CrazyBlast);
            TkManhole manhole = go.AddComponent<TkManhole>();
            Set(manhole, "manholeMesh", cover.GetComponent<MeshRenderer>());
            Set(manhole, "manholeCoverAnimation", Animations(cover, Clip("Manhole_Cover", 1f, true)));
            Set(manhole, "manholeAnimations", new[] { gentle, crazy });
            Set(manhole, "manholeParticlePlayer", Particles(go, TkParticleEnum.Manhole_GentleBlast, TkParticleEnum.Manhole_CrazyBlast));
        }

        /// <summary>
        /// A ramp that throws a vehicle along its path toward -z.
        /// </summary>
        private static void BuildRamp(Transform parent, Vector3 position)
        {
            GameObject go = Box("Ramp_1", parent, position, new Vector3(6f, 2f, 4f), true, "GeneralTrigger");
            // The particle player is only added to the ramp object; no field here refers to it.
            Particles(go);
            // The heights give an arc over five points at local z = 0, -5, -10, -15 and -20,
            // peaking at 7 in the middle.
            float[] heights = { 0f, 4f, 7f, 4f, 0f };
            Transform[] points = new Transform[heights.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Node("RampPath_" + i, go.transform, new Vector3(0f, heights[i], -5f * i)).transform;
            }
            TkRamp ramp = go.AddComponent<TkRamp>();
            Set(ramp, "pathPoints", points);
            // The fifth point is the landing point. Index 4 is tied to the five heights above, so
            // changing their count means changing this index too.
            Set(ramp, "dynamicPathPoint", points[4]);
        }

        private static void BuildUfo(Transform parent, Vector3 position)
        {
            // HitObject gives the UFO three clips in order: land, hit and fly away.
            TkUFO ufo = (TkUFO)HitObject(typeof(TkUFO), parent, "UFO_1", position, "UFO_Land", "UFO_Hit", "UFO_FlyAway");
            Transform ship = Node("Ship", ufo.transform, new Vector3(0f, 1f, 0f)).transform;
            // Adds a second particle player to the same object, holding the three UFO effects. It
            // then replaces the default-only one HitObject had assigned.
            Set(ufo, "particlePlayer", Particles(ufo.gameObject, TkParticleEnum.UFO_Bean, TkParticleEnum.UFO_FallDown, TkParticleEnum.UFO_FlyAway));
            // The ship child 1 unit up serves both as the moving UFO and as the origin of its
            // sounds.
            Set(ufo, "UFOTransform", ship);
            Set(ufo, "soundsTransform", ship);
        }

        /// <summary>
        /// A piano whose six keys (in a row toward -z) play a note, a tune and a particle when a vehicle drives
        /// onto them.
        /// </summary>
        private static void BuildPiano(Transform parent, Vector3 position)
        {
            GameObject go = Node("Piano_1", parent, position);
            // Turning 90 degrees about y maps local +x to world -z. Keys laid out along local x
            // therefore run toward -z, as the summary says: key 6 is 15 units further toward -z
            // than key 1.
            go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            AnimationClip[] tunes = new AnimationClip[6];
            for (int i = 0; i < 6; i++)
            {
                // The tunes are named "Music01" to "Music06", one per key in key order.
                tunes[i] = Clip("Music0" + (i + 1), 2f, false);
                // Each key is a 3 by 8 trigger; neighbours are 3 apart along local x, so the keys
                // touch edge to edge.
                TkPianoKeyTrigger key = Box("PianoKey_" + (i + 1), go.transform, new Vector3(i * 3f, 0f, 0f), new Vector3(3f, 1f, 8f), true, "GeneralTrigger", typeof(TkPianoKeyTrigger)).GetComponent<TkPianoKeyTrigger>();
                // The sound and animation enums are cast from the values 1 to 6. The particle is
                // offset from Piano_1, so the third key (i = 2) gets Piano_1 + 2.
                Set(key, "soundName", (TkPianoSoundsEnum)(i + 1));
                Set(key, "animationName", (TkPianoAnimationEnum)(i + 1));
                Set(key, "particleName", TkParticleEnum.Piano_1 + i);
            }
            GameObject sound = Node("PianoSound", go.transform, typeof(TkPianoSoundHelper));
            // The six piano hit sounds go on the PianoSound child's own SoundPlayer, separate from
            // the environment sounds.
            Sounds(sound.GetComponent<SoundPlayer>(), 1f, "sfx_piano_hit_1", "sfx_piano_hit_2", "sfx_piano_hit_3", "sfx_piano_hit_4", "sfx_piano_hit_5", "sfx_piano_hit_6");
            TkPiano piano = go.AddComponent<TkPiano>();
            Set(piano, "pianoSoundHelper", sound.GetComponent<TkPianoSoundHelper>());
            // The field name "animaion" is used as the component spells it. All six tunes sit on
            // the piano root's animation.
            Set(piano, "animaion", Animations(go, tunes));
            Set(piano, "particlePlayer", Particles(go, TkParticleEnum.Piano_1, TkParticleEnum.Piano_2, TkParticleEnum.Piano_3, TkParticleEnum.Piano_4, TkParticleEnum.Piano_5, TkParticleEnum.Piano_6));
        }

        /// <summary>
        /// A football field along z: the ball a vehicle kicks, the goal north of it (the field's +x) with
        /// posts that count near misses, two fans that cheer a goal.
        /// </summary>
        private static void BuildFootball(Transform parent, Vector3 position)
        {
            GameObject go = Node("Football_1", parent, position);
            // Turning -90 degrees about y maps local +x to world +z. The goal at local x = 12
            // therefore lies north, and the 30-long area runs along world z.
            go.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
            GameObject area = Box("FootballArea", go.transform, Vector3.zero, new Vector3(30f, 12f, 20f), true, "GeneralTrigger");
            Transform reset = Node("BallReset", go.transform, new Vector3(0f, 1f, 0f)).transform;

            // The ball starts at the reset point's local position (0,1,0), so putting it back
            // there restores the start.
            GameObject ball = Node("Ball", go.transform, reset.localPosition, typeof(Rigidbody));
            // The ball's solid sphere (radius 1) is on Obstacle. A child trigger of radius 1.5 on
            // GeneralTrigger extends half a unit beyond it.
            ball.layer = LayerMask.NameToLayer("Obstacle");
            ball.AddComponent<SphereCollider>().radius = 1f;
            TkFootball_Ball ballScript = ball.AddComponent<TkFootball_Ball>();
            GameObject ballTrigger = Node("BallTrigger", ball.transform, typeof(SphereCollider), typeof(TkFootballTriggerHelper));
            ballTrigger.layer = LayerMask.NameToLayer("GeneralTrigger");
            ballTrigger.GetComponent<SphereCollider>().isTrigger = true;
            ballTrigger.GetComponent<SphereCollider>().radius = 1.5f;
            // The shadow is a child of the field, not of the ball, so it does not inherit the
            // ball's rotation or height.
            Set(ballScript, "shadowTransform", Node("BallShadow", go.transform).transform);
            Set(ballScript, "maxBallY", 0.2f);
            Set(ballScript, "mode", ForceMode.Impulse);
            Set(ballScript, "checkForHitSound", true);

            // The goal is a 4x6x10 trigger. The net sits 2 further out along local x, inside the
            // goal node.
            GameObject goal = Box("Goal", go.transform, new Vector3(12f, 0f, 0f), new Vector3(4f, 6f, 10f), true, "GeneralTrigger", typeof(TkFootballGoal));
            TkInteractionOnHitPlayer net = HitObject(typeof(TkFootballGoalAnimationOnHitPlayer), goal.transform, "GoalNet", new Vector3(2f, 0f, 0f), "Goal_Net_Hit");
            TkFootballGoalNearMissTrigger[] posts = new TkFootballGoalNearMissTrigger[2];
            for (int i = 0; i < 2; i++)
            {
                // The posts stand at local z = -7 and 7 with width 4, so they cover 5 to 9 on each
                // side. That is just outside the goal's 10-wide mouth, which spans -5 to 5.
                posts[i] = Box("GoalPost_" + (i + 1), goal.transform, new Vector3(0f, 0f, i == 0 ? -7f : 7f), new Vector3(4f, 6f, 4f), true, "GeneralTrigger", typeof(TkFootballGoalNearMissTrigger)).GetComponent<TkFootballGoalNearMissTrigger>();
            }
            TkFootballGoal goalScript = goal.GetComponent<TkFootballGoal>();
            Set(goalScript, "animationOnHitPlayer", net);
            Set(goalScript, "particlePlayer", Particles(goal));
            Set(goalScript, "nearMissTriggers", posts);

            TkFootballAnimal[] fans = new TkFootballAnimal[2];
            for (int i = 0; i < 2; i++)
            {
                // The fans stand at local x = -4 and 4, 12 to the field's side.
                GameObject fan = Node("Fan_" + (i + 1), go.transform, new Vector3(8f * i - 4f, 0f, 12f), typeof(TkFootballAnimal));
                // The five clips go on each fan's Model child; no field of TkFootballAnimal is set
                // to them here.
                Animations(Node("Model", fan.transform), Clip("An_Animal_StandIdle_NonLoop", 2f, false), Clip("An_Animal_Cheer_Idle", 2f, false),
                    Clip("An_Animal_OnVehicleWaveStandUp_NonLoop", 2f, false), Clip("An_Animal_Sad", 2f, false), Clip("An_Animal_Cheer_Goal", 2f, false));
                fans[i] = fan.GetComponent<TkFootballAnimal>();
            }
            TkFootball football = go.AddComponent<TkFootball>();
            Set(football, "footballArea", area);
            Set(football, "ballResetPos", reset);
            Set(football, "goal", goalScript);
            Set(football, "ball", ballScript);
            Set(football, "fans", fans);
        }

        private static void BuildBanana(Transform parent, params Vector3[] spots)
        {
            // The banana's 2x1x2 trigger starts at the first spot.
            TkBanana banana = Box("Banana_1", parent, spots[0], new Vector3(2f, 1f, 2f), true, "GeneralTrigger", typeof(TkBanana)).GetComponent<TkBanana>();
            // The spot markers are children of the banana's parent, not of the banana itself.
            Set(banana, "spawnPoints", Array.ConvertAll(spots, spot => Node("BananaSpot", parent, spot).transform));
            Set(banana, "materialsToChange", new[] { BlankMaterial("Banana") });
            Set(banana, "spinEase", DG.Tweening.Ease.OutQuad);
            Set(banana, "rotateBackEase", DG.Tweening.Ease.OutQuad);
        }

        private static void BuildTreeShaker(Transform parent, Vector3 position)
        {
            GameObject go = Box("TreeShaker_1", parent, position, new Vector3(8f, 4f, 8f), true, "GeneralTrigger", typeof(TkTreeShackerGroup));
            Transform[] trees = new Transform[3];
            for (int i = 0; i < trees.Length; i++)
            {
                // The three trees stand at local x = -3, 0 and 3, all at z = 3.
                trees[i] = Node("ShakeTree_" + (i + 1), go.transform, new Vector3(i * 3f - 3f, 0f, 3f)).transform;
            }
            Set(go.GetComponent<TkTreeShackerGroup>(), "trees", trees);
        }

        /// <summary>
        /// Two birds that follow the active vehicle while it is in their area.
        /// </summary>
        private static void BuildBirdGroup(Transform parent, Vector3 position)
        {
            // A 20x10x20 trigger that covers the area where the birds follow the vehicle.
            GameObject go = Box("BirdGroup_1", parent, position, new Vector3(20f, 10f, 20f), true, "GeneralTrigger", typeof(TkBirdGroup));
            TkFollowBird[] birds = new TkFollowBird[2];
            for (int i = 0; i < birds.Length; i++)
            {
                // The birds start 6 up and 4 apart. Their kinematic Rigidbody keeps physics from
                // moving them, so only their own code does.
                GameObject bird = Node("FollowBird_" + (i + 1), go.transform, new Vector3(i * 4f, 6f, 0f), typeof(Rigidbody), typeof(TkFollowBird));
                bird.GetComponent<Rigidbody>().isKinematic = true;
                birds[i] = bird.GetComponent<TkFollowBird>();
                Set(birds[i], "birdAnimation", Animations(bird, Clip("Bird_Fly", 1f, true)));
            }
            Set(go.GetComponent<TkBirdGroup>(), "birds", birds);
        }

        #endregion map objects

        #region animals

        /// <summary>
        /// The animals on their waypoints: each starts on an area (a point type) and walks its points; the
        /// alien hides at its run points until a truck comes by.
        /// </summary>
        private static TkAnimalsManager BuildAnimals(GameObject go)
        {
            GameObject sound = Node("AnimalSounds", go.transform, typeof(TkSoundHelper));
            // Reads every public field of TkSoundNameAnimal with a null target, registering one
            // sound per field. Each public field must be a static string: an instance field would
            // throw here and a non-string field would fail the cast.
            foreach (FieldInfo name in typeof(TkSoundNameAnimal).GetFields())
            {
                Sounds(sound.GetComponent<SoundPlayer>(), 1f, (string)name.GetValue(null));
            }
            TkAnimalsManager manager = go.GetComponent<TkAnimalsManager>();
            Set(manager, "soundHelper", sound.GetComponent<TkSoundHelper>());

            Transform points = Node("WayPoints", go.transform, typeof(TkWayPointsManager)).transform;
            // Each area gets two points. The first carries a work animation where the area has
            // one; the second carries None.
            Point(points, "WallMachinePoint_1", new Vector3(-28f, 0f, 12f), TkPointType.NextToWallMachine, TkAnimationAnimalNameEnum.Animal_Hammer);
            Point(points, "WallMachinePoint_2", new Vector3(-12f, 0f, 34f), TkPointType.NextToWallMachine, TkAnimationAnimalNameEnum.None);
            Point(points, "RoofMachinePoint_1", new Vector3(28f, 0f, 12f), TkPointType.NextToRoofMachine, TkAnimationAnimalNameEnum.Animal_Screwing);
            Point(points, "RoofMachinePoint_2", new Vector3(12f, 0f, 34f), TkPointType.NextToRoofMachine, TkAnimationAnimalNameEnum.None);
            Point(points, "PaintingMachinePoint_1", new Vector3(-35f, 0f, -8f), TkPointType.NextToPaintingMachine, TkAnimationAnimalNameEnum.Animal_CheckBlueprint);
            Point(points, "PaintingMachinePoint_2", new Vector3(-35f, 0f, 14f), TkPointType.NextToPaintingMachine, TkAnimationAnimalNameEnum.None);
            Point(points, "WashingStationPoint_1", new Vector3(33f, 0f, -8f), TkPointType.NextToWashingStation, TkAnimationAnimalNameEnum.Animal_Hammer);
            Point(points, "WashingStationPoint_2", new Vector3(33f, 0f, 14f), TkPointType.NextToWashingStation, TkAnimationAnimalNameEnum.None);
            Point(points, "BuildingAreaPoint_1", new Vector3(-10f, 0f, -8f), TkPointType.NextToBuildingArea, TkAnimationAnimalNameEnum.None);
            Point(points, "BuildingAreaPoint_2", new Vector3(10f, 0f, -8f), TkPointType.NextToBuildingArea, TkAnimationAnimalNameEnum.None);
            // The alien's run points lie on the manhole lane's z, at x = -14 and 0.
            Point(points, "AlienPoint_1", new Vector3(-14f, 0f, -56f), TkPointType.AlienRunPosition, TkAnimationAnimalNameEnum.None);
            Point(points, "AlienPoint_2", new Vector3(0f, 0f, -56f), TkPointType.AlienRunPosition, TkAnimationAnimalNameEnum.None);

            // The four farm animals share this clip list; the alien passes its own four clips
            // below.
            string[] clips = { "An_Animal_StandIdle", "An_Animal_PathFinding", "An_Animal_Run", "An_Animal_Greet", "An_Animal_Cheer", "An_Animal_Hammer", "An_Animal_CheckBlueprint", "An_Animal_Screwing" };
            Animal(go.transform, "Animal_Cow", new Vector3(-20f, 0f, 23f), typeof(TkAnimalBase), typeof(TkCowSoundHelper), TkAnimalType.Animal_Cow, TkPointType.NextToWallMachine, clips);
            Animal(go.transform, "Animal_Dog", new Vector3(-35f, 0f, 3f), typeof(TkAnimalBase), typeof(TkDogSoundHelper), TkAnimalType.Animal_Dog, TkPointType.NextToPaintingMachine, clips);
            Animal(go.transform, "Animal_Pig", new Vector3(33f, 0f, 3f), typeof(TkAnimalBase), typeof(TkPigSoundHelper), TkAnimalType.Animal_Pig, TkPointType.NextToWashingStation, clips);
            Animal(go.transform, "Animal_Bear", new Vector3(20f, 0f, 23f), typeof(TkAnimalBase), typeof(TkBearSoundHelper), TkAnimalType.Animal_Bear, TkPointType.NextToRoofMachine, clips);
            // Only the alien receives TKAlienTruckColliderTrigger, added after Animal has built
            // it.
            Animal(go.transform, "Animal_Alien", new Vector3(-7f, 0f, -40f), typeof(TkAnimalAlien), typeof(TkAlienSoundHelper), TkAnimalType.Animal_Alien, TkPointType.AlienRunPosition,
                "Hide Idle", "Surprised + Jump out", "Run", "Jump inside").AddComponent<TKAlienTruckColliderTrigger>();
            return manager;
        }

        private static void Point(Transform parent, string name, Vector3 position, TkPointType type, TkAnimationAnimalNameEnum action)
        {
            TkPointsBase point = Node(name, parent, position, typeof(TkPointsBase)).GetComponent<TkPointsBase>();
            Set(point, "pointType", type);
            // No specific next area is set.
            Set(point, "gotoOtherArea", new TkNextPointsInfo { SpecificTargetType = TkPointType.None });
            // Every point's animation lasts 5.
            Set(point, "pointAnimation", new TkPointAnimation { AnimationName = action, AnimtionDuration = 5f });
        }

        private static GameObject Animal(Transform parent, string name, Vector3 position, Type animal, Type sound, TkAnimalType type, TkPointType area, params string[] clips)
        {
            // A 2x2x2 trigger on AnimalTriggerCol. The components are added in this order:
            // NavMeshAgent, navigation helper, trigger helper, sound helper, and the animal class
            // last.
            GameObject go = Box(name, parent, position, new Vector3(2f, 2f, 2f), true, "AnimalTriggerCol", typeof(NavMeshAgent), typeof(TkAnimalNavMeshHelper), typeof(TkAnimalTriggerColliderHelper), sound, animal);
            go.GetComponent<NavMeshAgent>().speed = 4f;
            // The component is fetched by the animal type passed in, so the alien's type is set on
            // TkAnimalAlien.
            Set(go.GetComponent(animal), "animalType", type);
            // The starting area is the point type the animal first walks among.
            Set(go.GetComponent<TkAnimalNavMeshHelper>(), "currentPointType", area);
            Animations(Node("Model", go.transform), Array.ConvertAll(clips, clip => Clip(clip, 1.5f, true)));
            return go;
        }

        #endregion animals

        #region locked items

        /// <summary>
        /// The locked items, the machines' (the world part's) and the vehicles' (the vehicle part's), with
        /// their store triggers: each gets its gate with the walls of its place (the vehicle's parking, the
        /// machine's bay), the animals of its area and a coin above it.
        /// </summary>
        private static void BuildLockedItems(GameMapContext map)
        {
            // The machines' items come first, followed by every vehicle that carries a
            // TkIAPObject, in the vehicles array's order. This order fixes the order of gatesOnMap
            // entries and coins.
            List<TkIAPObject> items = new List<TkIAPObject>(map.MachineIapObjects);
            foreach (TkVehicle vehicle in Get<TkVehicle[]>(map.VehiclesManager, "vehicles"))
            {
                if (vehicle.GetComponent<TkIAPObject>() != null)
                {
                    items.Add(vehicle.GetComponent<TkIAPObject>());
                }
            }
            Transform coins = Node("IAPCoins", map.IapObjectsManager.transform).transform;
            // GatesOnMap is non-public, so a List of it is built through MakeGenericType and
            // filled through the non-generic IList.
            Type groupType = typeof(TkGateManager).GetNestedType("GatesOnMap", BindingFlags.NonPublic);
            IList gates = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(groupType));
            TkIAPCoin[] itemCoins = new TkIAPCoin[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                // Unlocks must hold every type that appears here; the indexer throws
                // KeyNotFoundException for a missing one.
                TkIAPObjectType type = items[i].IAPObjectType();
                Transform at = items[i].transform;
                Set(items[i], "gateToOpen", Unlocks[type].gate);
                Set(items[i], "animalPointType", Unlocks[type].animals);
                // Worked example for RoofMachine with an unrotated item at (x, y, z): the gate
                // lands at (x, 0, z - 9.5) facing -z. The walls then reach 9 back toward +z, so
                // the back wall lies at z - 0.5, 18 wide, enclosing the machine.
                Vector3 gateAt = at.TransformPoint(Unlocks[type].gateAt);
                // Flattened so the gate and walls stand on the ground whatever the item's height.
                gateAt.y = 0f;
                // The item's own rotation turns the facing, so a rotated item keeps its gate on
                // the same side relative to itself.
                Quaternion facing = Quaternion.LookRotation(at.TransformDirection(Unlocks[type].facing));
                // One entry per item, each holding a single gate. Two items of the same type would
                // produce two entries with the same target.
                gates.Add(NewSerialized(groupType, ("target", Unlocks[type].gate), ("gates", new[] { Gate("Gate_" + type, map.GateManager.transform, gateAt, facing, Unlocks[type].width) })));
                // The walls go under the Environment root beside the gates, not inside the gate
                // manager's node.
                Walls("Walls_" + type, map.GateManager.transform.parent, gateAt, facing, Unlocks[type].width, Unlocks[type].depth);
                // Each coin hovers 10 above its item and is tagged with that item's type.
                itemCoins[i] = Node("IAPCoin_" + type, coins, at.position + Vector3.up * 10f, typeof(TkIAPCoin)).GetComponent<TkIAPCoin>();
                Set(itemCoins[i], "coin", Node("Coin", itemCoins[i].transform).transform);
                Set(itemCoins[i], "lockedTypes", new[] { type });
            }
            // Assigned after the loop, so each manager receives its complete gate list or item
            // array in one step.
            Set(map.GateManager, "gatesOnMap", gates);
            Set(map.IapObjectsManager, "iapObjectsOnMap", items.ToArray());
            Set(map.IapObjectsManager, "iapCoinParent", coins);
            Set(map.IapObjectsManager, "iapCoins", itemCoins);
        }

        /// <summary>
        /// A gate across the way, facing along it: a door that sinks when it opens, with a light that
        /// turns from red to green.
        /// </summary>
        private static TkGate Gate(string name, Transform parent, Vector3 position, Quaternion facing, float width)
        {
            GameObject go = Node(name, parent, position, typeof(TkGate));
            // The door's width runs along the gate's local x, across the way the gate faces.
            go.transform.rotation = facing;
            GameObject light = Node("Light", go.transform, new Vector3(0f, 5f, 0f), typeof(MeshRenderer));
            light.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial("GateLight");
            TkGate gate = go.GetComponent<TkGate>();
            // The door is a solid width x 3 x 0.5 box on Ignore Raycast. Its collider center is
            // 1.5 up, so it stands on the gate's origin.
            Set(gate, "doorTransform", Box("Door", go.transform, Vector3.zero, new Vector3(width, 3f, 0.5f), false, "Ignore Raycast").transform);
            Set(gate, "lightMeshes", new[] { light.GetComponent<MeshRenderer>() });
            // Holds both the locked and the unlocked gate effect.
            Set(gate, "particlePlayer", Particles(go, TkParticleEnum.General_GateLocked_IAP, TkParticleEnum.General_GateUnlocked));
            return gate;
        }

        /// <summary>
        /// The solid walls of a gate's place, which stay when the gate opens: its two sides and its back.
        /// </summary>
        private static void Walls(string name, Transform parent, Vector3 gateAt, Quaternion facing, float width, float depth)
        {
            // Uses the gate's position and rotation, so local -z points back into the place, away
            // from the way the gate faces.
            Transform walls = Node(name, parent, gateAt).transform;
            walls.rotation = facing;
            // For width 7 and depth 7, the side walls stand at x = -3.5 and 3.5, each 7 long and
            // centered at z = -3.5. They therefore run from the gate line to the back wall at z =
            // -7.
            Box("Wall_Left", walls, new Vector3(-width / 2f, 0f, -depth / 2f), new Vector3(0.5f, 2f, depth), false, "Ignore Raycast");
            Box("Wall_Right", walls, new Vector3(width / 2f, 0f, -depth / 2f), new Vector3(0.5f, 2f, depth), false, "Ignore Raycast");
            Box("Wall_Back", walls, new Vector3(0f, 0f, -depth), new Vector3(width, 2f, 0.5f), false, "Ignore Raycast");
        }

        #endregion locked items

        #region helpers

        /// <summary>
        /// An object on a layer with a box collider standing on its origin, then the components.
        /// </summary>
        private static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger, string layer, params Type[] components)
        {
            // Components from the params list are added after the collider, in the order given.
            GameObject go = Node(name, parent, position);
            go.layer = LayerMask.NameToLayer(layer);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            // Lifting the center by half the height puts the box's bottom on the origin: a size.y
            // of 4 gives a center y of 2.
            box.center = new Vector3(0f, size.y / 2f, 0f);
            box.isTrigger = trigger;
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>
        /// A particle player with the default effect and the named ones (all blank).
        /// </summary>
        private static TkParticlePlayer Particles(GameObject go, params TkParticleEnum[] names)
        {
            // The default and every named entry all instantiate the same static effect; only the
            // name differs between them.
            Func<TkParticleEnum, ParticlePrefab> prefab = name => (ParticlePrefab)NewSerialized(typeof(ParticlePrefab), ("name", name), ("prefab", effect));
            TkParticlePlayer player = go.AddComponent<TkParticlePlayer>();
            Set(player, "defaultParticlePrefab", prefab(TkParticleEnum.Default));
            // With no names passed, particlePrefabs is an empty array and only the default
            // remains.
            Set(player, "particlePrefabs", Array.ConvertAll(names, name => prefab(name)));
            return player;
        }

        #endregion helpers
    }
}
