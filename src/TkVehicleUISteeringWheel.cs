/*
 * Adds no behaviour; everything comes from the inherited TkVehicleUILever.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TkVehicleUISteeringWheel : TkVehicleUILever
{
}
