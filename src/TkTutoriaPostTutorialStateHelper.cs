/*
 * Adds nothing to its base; the post-tutorial state casts its helper to this type.
 */
using UnityEngine;

public class TkTutoriaPostTutorialStateHelper : TkTutorialGameStateHelper
{
}
