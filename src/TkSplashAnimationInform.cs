/*
 * Inspector data for one splash variant: camera parent, look target, Animation and clip name, once
 * for the intro clip and once for its idle loop.
 */
using System;
using UnityEngine;

[Serializable]
public class TkSplashAnimationInform
{
    public Transform SplashScreenCameraParent;
    public Transform SplashScreenCameraTarget;
    public Animation SplashScreenAnimation;
    public string SplashScreenAnimationClipName;

    public Transform SplashScreenCameraParentIdle;
    public Transform SplashScreenCameraTargetIdle;
    public Animation SplashScreenAnimationIdle;
    public string SplashScreenAnimationClipNameIdle;
}
