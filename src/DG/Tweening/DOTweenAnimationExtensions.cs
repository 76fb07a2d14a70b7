/*
 * Tells whether a component's runtime type is T or derives from it.
 */
using UnityEngine;

namespace DG.Tweening
{
  public static class DOTweenAnimationExtensions
  {
    public static bool IsSameOrSubclassOf<T>(this Component t)
    {
      return t is T;
    }
  }
}
