/*
 * Initialises the child manholes and gives each one a colour from randomColors, with no repeats
 * until the pool runs out, at which point the pool is refilled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkManholeManager : TkEnvironmentObjectManager
{
    [SerializeField]
    private List<Color> randomColors;

    private List<Color> availableColors;
    private List<TkManhole> manholeList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out manholeList);

        availableColors = new List<Color>(randomColors);
        int length = availableColors.Count;

        foreach (var manhole in manholeList)
        {
            if (availableColors.Count == 0)
            {
                availableColors = new List<Color>(randomColors);
                length = availableColors.Count;
            }

            // length follows availableColors.Count, so the index stays in range. For example, with
            // 3 colours and 5 manholes, the first three manholes get distinct colours, then the
            // pool refills and the last two get distinct colours from it.
            int randomIndex = Random.Range(0, length);
            manhole.ChangeManholeColor(availableColors[randomIndex]);
            availableColors.RemoveAt(randomIndex);
            length--;
        }

        availableColors = new List<Color>();
    }
}
