/*
 * Plays a named animator state on each active animator in its list. Playback is gated by whether
 * the module on the same object can currently be shown.
 */
namespace DRATEREX.CrossPromotion
{
    using System.Collections.Generic;
    using UnityEngine;

    public class CPAnimationModule : MonoBehaviour
    {
        [SerializeField]
        CPAnimationType animatorType;
        [SerializeField]
        List<Animator> animatorsList = new List<Animator>();

        public Animator GetAnimator()
        {
            Animator moduleAnimator = null;

            foreach (var cpAnimator in this.animatorsList)
            {
                // The match ignores case, so a controller named cppromo_ac fits CPPromo_AC. The
                // first match is returned, or null when no controller matches.
                if (cpAnimator.runtimeAnimatorController.name.ToLower() == animatorType.ToString().ToLower())
                {
                    moduleAnimator = cpAnimator;
                    return moduleAnimator;
                }
            }

            return moduleAnimator;

        }

        public void PlayAnimation(CPAnimations cpAnimationToPlay)
        {
            // Refreshes canBeShow so the check below reads the current value.
            if (this.GetComponent<CPModule>() != null)
            {
                this.GetComponent<CPModule>().CheckIfModuleCanBeShow();
            }

            // AnimateOut and Hide skip the gate and play even without a CPModule. Any other
            // animation needs a CPModule whose canBeShow is true.
            if (GetComponent<CPModule>() != null && this.GetComponent<CPModule>().canBeShow == true || (cpAnimationToPlay == CPAnimations.AnimateOut || cpAnimationToPlay == CPAnimations.Hide) == true)
            {
                foreach (var cpAnimator in this.animatorsList)
                {
                    if(cpAnimator.isActiveAndEnabled == true)
                    {
                        cpAnimator.Play(cpAnimationToPlay.ToString());
                    }
                }
            }
        }

        enum CPAnimationType
        {
            None,
            CPNews_AC,
            CPPromo_AC,
            CPAboutUs_AC
        }
    }
}
