using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The loading overlay scene and the empty scene the loader passes through between two scenes.
    /// </summary>
    public static class LoaderScenes
    {
        /// <summary>
        /// The overlay animates in (OnAnimatedIn at 0.5 s), holds while the scenes load, and animates
        /// out (OnAnimatedOut at its end); one of the trucks drives across meanwhile.
        /// </summary>
        [Scene("loader", 2)]
        private static void BuildLoader()
        {
            GameObject loader = Node("Loader", null);
            Animations(loader, Clip("LoaderInOut", 1f, false, (0.5f, "OnAnimatedIn"), (1f, "OnAnimatedOut")));
            loader.AddComponent<Loader>();
            GameObject trucks = Node("LoaderTrucks", loader.transform);
            Material truckMaterial = BlankMaterial("LoaderTruck");
            List<Transform> truckList = new List<Transform>();
            foreach (string truck in new[] { "LoaderBulldozer", "LoaderCrane", "LoaderDumpTruck" })
            {
                GameObject truckObject = Node(truck, trucks.transform, typeof(MeshRenderer));
                truckObject.GetComponent<MeshRenderer>().sharedMaterial = truckMaterial;
                Animations(truckObject, Clip(truck + "Drive", 1f, true)).playAutomatically = true;
                truckList.Add(truckObject.transform);
            }
            TkLoader truckLoader = trucks.AddComponent<TkLoader>();
            Set(truckLoader, "truckTransList", truckList);
            Set(truckLoader, "materialList", new List<Material> { truckMaterial });
        }

        [Scene("empty", 3)]
        private static void BuildEmpty()
        {
        }
    }
}
