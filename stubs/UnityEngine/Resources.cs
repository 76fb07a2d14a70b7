// Stand-in for the Unity engine: UnityEngine.Resources, whose "Resources folders" are what the start program
// registers with StandInResources (the stand-in's own API, not Unity's).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Loads the assets registered under a path.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The asset registered under the path (as Unity names it: relative to a Resources folder, no
        /// extension), else null.
        /// </summary>
        public static Object Load(string path)
        {
            return StandInResources.Find(path);
        }
    }

    /// <summary>
    /// The stand-in's own (not Unity's): the table of assets that Resources.Load finds. A start program
    /// registers, for example, a prefab made with StandInPlayer.NewPrefab under the path the game loads.
    /// </summary>
    public static class StandInResources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Puts the asset under the path, replacing what was there.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        internal static Object Find(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }
    }
}
