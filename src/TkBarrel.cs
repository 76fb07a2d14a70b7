using System;
using UnityEngine;

/// <summary>
/// Class to manage barrels that decorate the map.
/// </summary>
public class TkBarrel : TkGrabableObject
{
    public Action<GameObject> OnBarrelOutOfView;

    /// <summary>
    /// Not assigned in the shown code.
    /// </summary>
    private TkVisibilityMessenger visibilityMessenger; // communicats to the parent group manager that the barrel is out of sight

    private bool onFloor;
    private readonly float floorY = 5;

    /// <summary>
    /// Play hit sound.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        // Both falling and being hit use the same barrel sound.
        fallSoundName = "sfx_barrel_hit";
        hitSoundName = "sfx_barrel_hit";
    }
}
