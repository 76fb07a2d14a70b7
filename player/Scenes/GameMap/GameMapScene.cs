using System;
using System.Collections.Generic;
using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// What the parts of the game scene hand each other while it is built. Each part adds its own fields
    /// in its own file (this class is partial).
    /// </summary>
    public sealed partial class GameMapContext
    {
        private readonly List<Action> deferred = new List<Action>();

        /// <summary>
        /// Runs the action once every part is built, for references to what a later part makes.
        /// </summary>
        public void Defer(Action action)
        {
            this.deferred.Add(action);
        }

        internal void RunDeferred()
        {
            foreach (Action action in this.deferred)
            {
                action();
            }
        }
    }

    /// <summary>
    /// The game scene. Each part of the map is built by its own class into one context; the game
    /// manager is made last, so every other script is awake when its Awake initialises the managers.
    /// </summary>
    public static class GameMapScene
    {
        [Scene("GameMap", 4)]
        private static void Build()
        {
            GameMapContext map = new GameMapContext();
            GameMapUi.BuildCameras(map);
            GameMapUi.BuildUi(map);
            GameMapWorld.Build(map);
            GameMapEnvironment.Build(map);
            GameMapVehicles.Build(map);
            GameMapUi.BuildFlow(map);
            map.RunDeferred();

            TkGameManager manager = Node("GameManager", null).AddComponent<TkGameManager>();
            Set(manager, "cameraController", map.CameraController);
            Set(manager, "uiManager", map.UiManager);
            Set(manager, "captureCamera", map.CaptureCamera);
            Set(manager, "destructionSettings", map.DestructionSettings);
            Set(manager, "gridManager", map.GridManager);
            Set(manager, "environmentManager", map.EnvironmentManager);
            Set(manager, "vehiclesManager", map.VehiclesManager);
            Set(manager, "animalsManager", map.AnimalsManager);
            Set(manager, "gateManager", map.GateManager);
            Set(manager, "iapObjectsManager", map.IapObjectsManager);
            Set(manager, "gameFlowManager", map.GameFlowManager);
        }
    }
}
