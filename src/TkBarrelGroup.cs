using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to manage a group of barrels that decorate the map.
/// </summary>
public class TkBarrelGroup : TkMapInitialisable
{
    [SerializeField]
    private Transform[] barrelPoints;

    [SerializeField]
    private List<TkBarrel> barrels;

    private bool canBuild;
    private int totalBarrels;
    private List<GameObject> vehiclesInArea = new List<GameObject>();
    private List<GameObject> barrelsOutOfView = new List<GameObject>();

    /// <summary>
    /// Initialise barrels.
    /// </summary>
    public override void Initialise()
    {
        // Each barrel is initialised by its group and not on its own.
        foreach (TkBarrel barrel in barrels)
        {
            barrel.Initialise();
        }

        // The count is taken after initialisation and is not updated if the list changes later.
        totalBarrels = barrels.Count;
    }
    
    /// <summary>
    /// Randomise and ready barrels to be put back into place.
    /// </summary>
    private void RebuildBarrels()
    {
        // randomize list
        List<TkBarrel> tempBarrelList = new List<TkBarrel>(barrels);
        tempBarrelList = TkUtils.ShuffleList(tempBarrelList);

        for (int i = 0; i < tempBarrelList.Count; i++)
        {
        }

        // Every barrel counts as in view again after a rebuild.
        barrelsOutOfView.Clear();
    }
}
