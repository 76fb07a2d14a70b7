/*
 * Plays one splash-screen animation variant, picked at random from the inspector list, and then
 * its idle loop. Initialise picks the variant and places the camera. PlaySplashScreenAnimation
 * runs a coroutine that waits, plays the clip with the camera following an animated parent, then
 * raises OnSplashAnimationDone and starts the idle clip. SpeedAnimationToEnd skips straight to
 * idle, moves the camera to the idle view, and raises the same event.
 */
using UnityEngine;
using System;
using System.Collections;

public class TkSplashAnimationManager : MonoBehaviour
{
    public Action OnSplashAnimationDone;

    /// <summary>
    /// When set, testAnimationInformsIndex replaces the random pick.
    /// </summary>
    [SerializeField]
    private bool testSpecificAnimationIndex;
    [SerializeField]
    private int testAnimationInformsIndex;
    [SerializeField]
    private Transform introCameraTransform;
    [SerializeField]
    private TkSplashAnimationInform[] animationInforms;

    /// <summary>
    /// Seconds the coroutine waits before the intro clip starts.
    /// </summary>
    [Space(10)]
    [SerializeField]
    private float animationStartDelay = 1.5f;

    private bool playingAnimation;
    private Coroutine splashRoutine;
    private Vector3 cameraRotate = new Vector3(0,180,0);
    private Vector3 cameraPosOffset = Vector3.zero;
    private TkSplashAnimationInform curAnimationInform;

    public void Initialise()
    {
        SetupRandomSplashScreenAnimation();
        SetIntroCamera(curAnimationInform.SplashScreenCameraParent);
        CameraLookAtTarget();
    }

    public void PlaySplashScreenAnimation()
    {
        splashRoutine = StartCoroutine(DoPlaySplashScreenAnimation());
    }

    public void SpeedAnimationToEnd()
    {
        if(splashRoutine != null)
        {
            // Stopping the coroutine first keeps it from raising the done event a second time.
            StopCoroutine(splashRoutine);
            splashRoutine = null;
        }
        playingAnimation = false;
        SwitchToIdle();
        if(OnSplashAnimationDone != null)
        {
            OnSplashAnimationDone();
        }
    }

    public bool IsPlayingIdle()
    {
        // True only while the chosen variant's idle clip plays; false before Initialise picks a
        // variant.
        if(curAnimationInform != null && curAnimationInform.SplashScreenAnimationIdle.IsPlaying(curAnimationInform.SplashScreenAnimationClipNameIdle))
        {
            return true;
        }
        return false;
    }

    #region Play Default
    private IEnumerator DoPlaySplashScreenAnimation()
    {
        playingAnimation = true;
        yield return new WaitForSeconds(animationStartDelay);
        curAnimationInform.SplashScreenAnimation.gameObject.SetActive(true);
        curAnimationInform.SplashScreenAnimation.Play(curAnimationInform.SplashScreenAnimationClipName);
        float animationLength = GetSplashScreenAnimationLength();

        // Each frame the camera jumps to the animated parent and re-aims at the target, so it
        // rides along with the clip until the clip stops.
        while (curAnimationInform.SplashScreenAnimation.isPlaying == true)
        {
            SetIntroCamera(curAnimationInform.SplashScreenCameraParent);
            CameraLookAtTarget();
            yield return null;
        }

        // The event fires before the idle clip starts, and the camera stays where the intro clip
        // left it.
        if(OnSplashAnimationDone != null)
        {
            OnSplashAnimationDone();
        }

        SwitchToIdleNoCameraFollowing();
        playingAnimation = false;
    }

    private float GetSplashScreenAnimationLength()
    {
        return curAnimationInform.SplashScreenAnimation.GetClip(curAnimationInform.SplashScreenAnimationClipName).length;
    }

    private void SetIntroCamera(Transform cameraParent)
    {
        // The offset is zero, so the camera sits exactly on the parent.
        introCameraTransform.position = cameraParent.position + cameraPosOffset;
        introCameraTransform.localEulerAngles = cameraRotate;
    }
    #endregion

    private void SetupRandomSplashScreenAnimation()
    {
        // Random.Range with int arguments excludes the maximum, so with three variants the index
        // is 0, 1 or 2.
        int index = testSpecificAnimationIndex == false ? UnityEngine.Random.Range(0, animationInforms.Length): testAnimationInformsIndex;
        curAnimationInform = animationInforms[index];
    }

    #region Camera Look At Functions
    private void CameraLookAtTarget()
    {
        introCameraTransform.LookAt(curAnimationInform.SplashScreenCameraTarget);
    }
    #endregion

    #region Idle Functions
    private void SwitchToIdle()
    {
        CameraLookAtTargetIdle();
        PlayAnimationIdle();
    }

    private void SwitchToIdleNoCameraFollowing()
    {
        PlayAnimationIdle();
    }

    private void CameraLookAtTargetIdle()
    {
        SetIntroCamera(curAnimationInform.SplashScreenCameraParentIdle);
        introCameraTransform.LookAt(curAnimationInform.SplashScreenCameraTargetIdle);
    }

    private void PlayAnimationIdle()
    {
        // Hides the intro clip's object before showing and starting the idle one.
        curAnimationInform.SplashScreenAnimation.gameObject.SetActive(false);
        curAnimationInform.SplashScreenAnimationIdle.gameObject.SetActive(true);
        curAnimationInform.SplashScreenAnimationIdle.Play(curAnimationInform.SplashScreenAnimationClipNameIdle);
    }
    #endregion
}
