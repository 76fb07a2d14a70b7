/*
 * Plays cross-promotion animations in two stages on a serialized list of animation modules. The
 * coroutine waits frame by frame until CPManager reports all modules loaded and animates a first
 * group. It then waits until CPManager allows animating in. If cross promotion is enabled in game
 * settings, it sets CanAnimatedIn and animates every module that has no about-us manager. The
 * forced variant runs only that last step, straight away, with no waits and no settings check.
 */
namespace DRATEREX.CrossPromotion
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DRATEREX.Base.GameSettings;

    public class CPAnimationManager : MonoBehaviour
    {
        /// <summary>
        /// Becomes true only in the coroutine's second stage, and nothing here sets it back to
        /// false.
        /// </summary>
        bool canAnimatedIn = false;

        [SerializeField]
        List<CPAnimationModule> animationModules = new List<CPAnimationModule>();

        public List<CPAnimationModule> AnimationModules
        {
            get
            {
                return this.animationModules;
            }
        }

        public bool CanAnimatedIn
        {
            get
            {
                return this.canAnimatedIn;
            }
        }

        public IEnumerator CheckIfAnimationCanBePlayed(CPAnimations animationToPlay)
        {
             while(CPManager.IsAllModuleLoaded() == false)
             {
                yield return null;
             }

                foreach (var cpAnimationModule in this.animationModules)
                {
                    // Because && binds tighter than ||, about-us modules always play here and
                    // promo modules play only when promotion is on. A promo module then plays a
                    // second time in the later stage.
                    if (cpAnimationModule.GetComponent<CPAboutUsManager>() != null
                        || cpAnimationModule.GetComponent<CPPromoManager>() != null && DPGameSettingsController.ShouldShowCrossPromotion() == true)
                    {
                        cpAnimationModule.PlayAnimation(animationToPlay);
                    }
                }

                while (CPManager.CanAnimatedIn() == false)
                {
                    yield return null;
                }

            if (DPGameSettingsController.ShouldShowCrossPromotion() == true)
            {
                this.canAnimatedIn = true;
                foreach (var cpAnimationModule in this.animationModules)
                {
                    if (cpAnimationModule.GetComponent<CPAboutUsManager>() == null )
                    {
                        cpAnimationModule.PlayAnimation(animationToPlay);
                    }
                }
            }
        }

        public void ForceCheckIfAnimationCanBePlayed(CPAnimations animationToPlay)
        {
            foreach (var cpAnimationModule in this.animationModules)
            {
                if(cpAnimationModule.GetComponent<CPAboutUsManager>() == null)
                {
                    cpAnimationModule.PlayAnimation(animationToPlay);
                }
            }
        }
    }
}
