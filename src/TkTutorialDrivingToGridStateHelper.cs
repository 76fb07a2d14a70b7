/*
 * Adds nothing; the driving-to-grid state casts its helper to this type.
 */
using UnityEngine;

public class TkTutorialDrivingToGridStateHelper : TkTutorialGameStateHelper
{
}
