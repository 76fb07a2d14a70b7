using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkGridManager GridManager;
        public TkEnvironmentManager EnvironmentManager;
    }

    /// <summary>
    /// The game scene's ground: the building grid, the environment manager with the building blocks and
    /// the machines.
    /// </summary>
    public static class GameMapWorld
    {
        public static void Build(GameMapContext map)
        {
        }
    }
}
