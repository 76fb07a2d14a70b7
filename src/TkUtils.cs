using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Small helpers shared by the game's classes.
/// </summary>
public static class TkUtils
{
    public static void KillTween(Tween tween)
    {
        KillTween(tween, false);
    }

    /// <summary>
    /// Kills the tween if there is one; complete moves it to its end first.
    /// </summary>
    public static void KillTween(Tween tween, bool complete)
    {
        if (tween != null)
        {
            tween.Kill(complete);
        }
    }

    public static void CancelInvokeHelperEnumerator(IEnumerator enumerator)
    {
        InvokeHelper.CancelInvoke(enumerator);
    }

    /// <summary>
    /// A copy of the list in random order.
    /// </summary>
    public static List<T> ShuffleList<T>(List<T> list)
    {
        List<T> shuffled = new List<T>(list);
        for (int i = shuffled.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = shuffled[i];
            shuffled[i] = shuffled[j];
            shuffled[j] = temp;
        }
        return shuffled;
    }

    /// <summary>
    /// The entries that are set, in order; destroyed engine objects count as null.
    /// </summary>
    public static T[] RemoveAllNullsFromArray<T>(T[] array)
    {
        List<T> kept = new List<T>();
        foreach (T item in array)
        {
            UnityEngine.Object engineObject = item as UnityEngine.Object;
            if (engineObject != null || (item != null && !(item is UnityEngine.Object)))
            {
                kept.Add(item);
            }
        }
        return kept.ToArray();
    }
}
