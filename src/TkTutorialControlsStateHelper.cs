/*
 * Exposes the inspector-assigned prebuilt house controller, which the controls tutorial state uses
 * to build its prebuilt house.
 */
using DG.Tweening;
using UnityEngine;

public class TkTutorialControlsStateHelper : TkTutorialGameStateHelper
{
    [SerializeField]
    private TkPrebuiltHouseController prebuiltHouseController;

    public TkPrebuiltHouseController PrebuiltHouseController
    {
        get
        {
            return prebuiltHouseController;
        }
    }
}
