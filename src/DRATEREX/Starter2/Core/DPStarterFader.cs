using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// Fades the start scene's background (the UI graphic on this object) out to transparent.
    /// </summary>
    public class DPStarterFader : MonoBehaviour
    {
        /// <summary>
        /// Takes the graphic's alpha to 0 over the seconds, then calls onDone.
        /// </summary>
        public void FadeOut(float seconds, Action onDone)
        {
            this.StartCoroutine(this.FadeRoutine(seconds, onDone));
        }

        private IEnumerator FadeRoutine(float seconds, Action onDone)
        {
            Graphic graphic = this.GetComponent<Graphic>();
            Color start = graphic != null ? graphic.color : Color.clear;
            for (float elapsed = 0f; elapsed < seconds; elapsed += Time.deltaTime)
            {
                if (graphic != null)
                {
                    graphic.color = new Color(start.r, start.g, start.b, Mathf.Lerp(start.a, 0f, elapsed / seconds));
                }

                yield return null;
            }

            if (graphic != null)
            {
                graphic.color = new Color(start.r, start.g, start.b, 0f);
            }

            if (onDone != null)
            {
                onDone();
            }
        }
    }
}
