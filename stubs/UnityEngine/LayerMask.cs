// Stand-in for the Unity engine: UnityEngine.LayerMask and the project's layer names. Unity's built-in
// layers keep their numbers (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5); the game's own
// layers follow from 8 in a fixed order.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A set of layers as a bit mask (bit n = layer n).
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// The layer names by number; an empty entry is an unnamed layer.
        /// </summary>
        private static readonly string[] LayerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Map", "GeneralTrigger", "RaycastCollider", "Obstacle", "Collidible", "VehicleTouch",
            "VehicleTriggerCol", "BlockTriggerCol", "AnimalTriggerCol", "BrokenPiece", "VacuumableObject",
            "TruckCollidible", "TankBullet", "IgnoreCaptureCamera",
        };

        [SerializeField]
        private int mask;

        public int value
        {
            get { return this.mask; }
            set { this.mask = value; }
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { mask = value };
        }

        /// <summary>
        /// The number of the named layer, or -1 when no layer has that name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(LayerNames, layerName);
        }

    }
}
