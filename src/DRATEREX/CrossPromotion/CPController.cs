namespace DRATEREX.CrossPromotion
{
    using System.Collections;
    using DRATEREX.Base;

    /// <summary>
    /// What the game calls to bring the cross-promotion buttons in and out. A request to animate in
    /// waits for the cross-promotion to be loaded and ready; a later request, or Disposal, drops it.
    /// </summary>
    public static class CPController
    {
        /// <summary>
        /// Counts the requests, so a running animate-in sees that it has been replaced.
        /// </summary>
        private static int requestNumber;

        public static void AnimateCrossPromotionIn()
        {
            int request = ++requestNumber;
            new DPBaseTask(AnimateIn(request), true);
        }

        public static void AnimateCrossPromotionOut()
        {
            requestNumber++;
            CPAnimationManager animationManager = CPManager.CPAnimationManager();
            if (animationManager == null)
            {
                return;
            }

            foreach (CPAnimationModule animationModule in animationManager.AnimationModules)
            {
                animationModule.PlayAnimation(CPAnimations.AnimateOut);
            }
        }

        /// <summary>
        /// Drops a pending animate-in; called when the cross-promotion goes away.
        /// </summary>
        public static void Disposal()
        {
            requestNumber++;
        }

        private static IEnumerator AnimateIn(int request)
        {
            while (request == requestNumber && CPManager.CPAnimationManager() == null)
            {
                yield return null;
            }

            if (request != requestNumber)
            {
                yield break;
            }

            IEnumerator animation = CPManager.CPAnimationManager().CheckIfAnimationCanBePlayed(CPAnimations.AnimateIn);
            while (request == requestNumber && animation.MoveNext())
            {
                yield return animation.Current;
            }
        }
    }
}
