/*
 * Empty subclass; all behaviour is inherited from TKUIBasicButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class TkVehicleUISwingButton : TKUIBasicButton
{
}
