using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once after a delay in game time. Callers pass no MonoBehaviour: the delays run on
/// a hidden object that survives scene loads, and the returned enumerator is the handle that
/// CancelInvoke takes.
/// </summary>
public static class InvokeHelper
{
    private static InvokeHelperRunner runner;

    private static InvokeHelperRunner Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("InvokeHelper");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<InvokeHelperRunner>();
            }
            return runner;
        }
    }

    public static IEnumerator Invoke(Action action, float delay)
    {
        IEnumerator routine = DelayedAction(action, delay);
        Runner.StartCoroutine(routine);
        return routine;
    }

    /// <summary>
    /// Stops a pending action; null and finished handles are ignored.
    /// </summary>
    public static void CancelInvoke(IEnumerator routine)
    {
        if (routine != null && runner != null)
        {
            runner.StopCoroutine(routine);
        }
    }

    private static IEnumerator DelayedAction(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// The object the delays run on.
    /// </summary>
    private sealed class InvokeHelperRunner : MonoBehaviour
    {
    }
}
