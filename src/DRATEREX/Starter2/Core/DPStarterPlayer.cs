using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// The publisher splash of the start scene: hidden until Play, then shown for a few seconds, then
    /// OnComplete.
    /// </summary>
    public class DPStarterPlayer : MonoBehaviour
    {
        /// <summary>
        /// The splash picture shown while playing; optional.
        /// </summary>
        [SerializeField]
        private GameObject splash;

        [SerializeField]
        private float duration = 2.5f;

        public event Action OnComplete;

        public void Initialize()
        {
            if (this.splash != null)
            {
                this.splash.SetActive(false);
            }
        }

        public void Play()
        {
            this.StartCoroutine(this.PlayRoutine());
        }

        private IEnumerator PlayRoutine()
        {
            if (this.splash != null)
            {
                this.splash.SetActive(true);
            }

            yield return new WaitForSeconds(this.duration);
            DPStarterLogHelper.Log("Splash complete.");
            if (this.OnComplete != null)
            {
                this.OnComplete();
            }
        }
    }
}
