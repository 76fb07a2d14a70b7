/*
 * Adds no behaviour; everything comes from TkVehicleUIOnOffButton.
 */
using UnityEngine;
using DG.Tweening;

public class TkVehicleUIDrillingButton : TkVehicleUIOnOffButton
{
}
