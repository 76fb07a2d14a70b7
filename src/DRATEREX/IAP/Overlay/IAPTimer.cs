using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// Calls an action after some seconds of game time, on the module's runner object.
    /// </summary>
    public class IAPTimer : ITimer
    {
        private readonly HashSet<int> running = new HashSet<int>();
        private int lastId;

        public int WaitSeconds(float seconds, Action onTimeOver)
        {
            int id = ++this.lastId;
            this.running.Add(id);
            IAPRunner.Instance.StartCoroutine(this.Wait(id, seconds, onTimeOver));
            return id;
        }

        /// <summary>
        /// The action of that wait is not called; an id already over is ignored.
        /// </summary>
        public void Stop(int id)
        {
            this.running.Remove(id);
        }

        private IEnumerator Wait(int id, float seconds, Action onTimeOver)
        {
            yield return new WaitForSeconds(seconds);
            if (this.running.Remove(id))
            {
                onTimeOver();
            }
        }
    }

    /// <summary>
    /// The module's own object, kept across scenes, that runs its coroutines.
    /// </summary>
    public class IAPRunner : MonoBehaviour
    {
        private static IAPRunner instance;

        /// <summary>
        /// Made when first needed, and again if it was destroyed.
        /// </summary>
        public static IAPRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("IAPRunner");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<IAPRunner>();
                }

                return instance;
            }
        }
    }
}
