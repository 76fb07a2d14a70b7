using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkVehiclesManager VehiclesManager;
    }

    /// <summary>
    /// The game scene's vehicles.
    /// </summary>
    public static class GameMapVehicles
    {
        public static void Build(GameMapContext map)
        {
        }
    }
}
