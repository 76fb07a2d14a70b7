using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkAnimalsManager AnimalsManager;
        public TkGateManager GateManager;
        public TkIAPObjectsManager IapObjectsManager;
    }

    /// <summary>
    /// The game scene's objects around the map, its animals, gates and locked items.
    /// </summary>
    public static class GameMapEnvironment
    {
        public static void Build(GameMapContext map)
        {
        }
    }
}
