/*
 * Adds nothing of its own; all behaviour comes from TKUIBasicButton.
 */
using UnityEngine;

public class TkVehicleUIHornButton : TKUIBasicButton
{
}
