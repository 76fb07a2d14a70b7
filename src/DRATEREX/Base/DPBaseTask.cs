using System.Collections;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Runs a coroutine for a class that is not a MonoBehaviour, on a hidden runner object that
    /// survives scene loads.
    /// </summary>
    public class DPBaseTask
    {
        private static DPBaseTaskRunner runner;

        private readonly IEnumerator routine;
        private bool isStarted;

        public DPBaseTask(IEnumerator routine, bool autoStart)
        {
            this.routine = routine;
            if (autoStart)
            {
                this.Start();
            }
        }

        /// <summary>
        /// Starts the routine; a task runs once, so later calls do nothing.
        /// </summary>
        public void Start()
        {
            if (this.isStarted)
            {
                return;
            }

            this.isStarted = true;
            if (runner == null)
            {
                GameObject go = new GameObject(typeof(DPBaseTaskRunner).Name);
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DPBaseTaskRunner>();
            }

            runner.StartCoroutine(this.routine);
        }
    }

    /// <summary>
    /// The object DPBaseTask runs its coroutines on.
    /// </summary>
    internal class DPBaseTaskRunner : MonoBehaviour
    {
    }
}
