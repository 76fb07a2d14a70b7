/*
 * Holds the sound name constant for the big roof event.
 */
using UnityEngine;

public class TkSoundsNameBuiding
{
    //Misc
    public const string BigRoof = "sfx_big_roof";
}
