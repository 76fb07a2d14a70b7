/*
 * Controls a material on this object's Image through two highlight areas, each set by a position
 * and a size shader property. Each frame, Update projects each highlight's target through its
 * camera to a screen point and writes it to the material. The second highlight also places a
 * TkUICircle there through the UI camera. ActiveMask tweens one area's size and can call back once
 * the tween's duration has passed, while OpenAllMask and CloseAllMask tween both areas. Initialise
 * must run first, and it leaves the object inactive until ActiveMask shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class TkMainUIMask : MonoBehaviour
{
    #region Public_Variables
    static public bool ConvertCoordinate = default(bool);
    #endregion //Public_Variables

    #region Private_Variables
    /// <summary>
    /// Update does nothing until Initialise has supplied the UI camera and components.
    /// </summary>
    private bool isInitialised = default(bool);
    private string firstHighlightPos = "_HighLightPos";
    private string firstHighlightSize = "_HighLightSize";
    private string secondHighlightPos = "_HighLightPos1";
    private string secondHighlightSize = "_HighLightSize1";
    private TkUICircle uiCircle = null;
    private Image uiMaskBackgroundImage = null;
    private float scaleFactor = default(float);
    private Camera uiCamera = null;
    private Camera firstTargetCamera = null;
    private Transform firstTargetTransform = null;
    private Camera secondTargetCamera = null;
    private Transform secondTargetTransform = null;
    private Tweener firstMaskTweener = null;
    private Tweener secondMaskTweener = null;
    /// <summary>
    /// Pending delayed callbacks are kept so that a new request of the same kind, and OnDestroy,
    /// can cancel them.
    /// </summary>
    private IEnumerator openSingleMaskEnumerator = null;
    private IEnumerator openAllMaskEnumerator = null;
    private IEnumerator closeAllMaskEnumerator = null;
    #endregion //Private_Variables
    
    #region Public_Methods
    public void Initialise(Camera uiCamera)
    {
        isInitialised = true;
        this.uiCamera = uiCamera;
        uiMaskBackgroundImage = GetComponent<Image>();
        uiCircle = GetComponentInChildren<TkUICircle>();
        uiCircle.Initialise();
        // Both sizes are set to -200 without tweening, and then the object is hidden.
        CloseAllMaskInstantly();
        DeactiveMask();
        InitScaleFactor();
    }
    
    /// <summary>
    /// Runs only while the object is active, so highlight positions follow their targets only after
    /// ActiveMask has shown the mask.
    /// </summary>
    void Update()
    {
        if (isInitialised)
        {
            SetHighLightAreaPos(true);
            SetHighLightAreaPos(false);
        }
    }

    void OnDestroy()
    {
        TkUtils.KillTween(firstMaskTweener);
        TkUtils.KillTween(secondMaskTweener);
        InvokeHelper.CancelInvoke(openSingleMaskEnumerator);
        InvokeHelper.CancelInvoke(openAllMaskEnumerator);
        InvokeHelper.CancelInvoke(closeAllMaskEnumerator);
    }

    public void ToggleCircleImage(bool on)
    {
        if(uiCircle != null && uiCircle.gameObject.activeSelf != on)
        {
            uiCircle.gameObject.SetActive(on);
        }
    }

    public void ActiveMask(Camera targetCamera = null, 
        Transform targetTransform = null, 
        float scaleSize = 0f, 
        bool isFirstOne = true, 
        float tweenDuration = 0.6f,
        System.Action OnCompletedOpen = null)
    {
        TkUICircle targetCircle = null;
        if (isFirstOne)
        {
            firstTargetCamera = targetCamera;
            firstTargetTransform = targetTransform;
            TkUtils.KillTween(firstMaskTweener);
            // Sizes are scaled by 200 on the material: scaleSize 10 tweens the size to 2000, and
            // -1 tweens it to -200, the same value an instant close writes.
            firstMaskTweener = uiMaskBackgroundImage.material.DOFloat(scaleSize * 200f, firstHighlightSize, tweenDuration);
        }
        else
        {
            // Only the second highlight drives the circle, which is scaled to the same size as its
            // area.
            targetCircle = uiCircle;
            secondTargetCamera = targetCamera;
            secondTargetTransform = targetTransform;
            TkUtils.KillTween(secondMaskTweener);
            secondMaskTweener = uiMaskBackgroundImage.material.DOFloat(scaleSize * 200f, secondHighlightSize, tweenDuration);
        }
        if (OnCompletedOpen != null)
        {
            // A callback still waiting is dropped only when a new callback is given. Calls without
            // one leave it scheduled.
            InvokeHelper.CancelInvoke(openSingleMaskEnumerator);
            openSingleMaskEnumerator = InvokeHelper.Invoke(OnCompletedOpen, tweenDuration);
        }
        if (targetCircle != null)
        {
            targetCircle.gameObject.SetActive(true);
            targetCircle.TweenScaleCircle(scaleSize * 200f, tweenDuration);
        }
        SetHighLightAreaPos(isFirstOne);
        gameObject.SetActive(true);
    }
    
    public void OpenAllMask(System.Action OnAllOpen = null, float duration = 0.5f)
    {
        ActiveMask(null, null, 10.0f, true, duration);
        // Activating the second highlight turns the circle on, and it is then hidden again, so
        // opening all shows no circle even though its scale tween runs.
        ActiveMask(null, null, 10.0f, false, duration);
        ToggleCircleImage(false);
        if(OnAllOpen != null)
        {
            InvokeHelper.CancelInvoke(openAllMaskEnumerator);
            // Invoke at the end of the tween
            openAllMaskEnumerator = InvokeHelper.Invoke(OnAllOpen, duration);
        }
    }

    public void CloseAllMask(System.Action OnAllClose = null, float duration = 0.5f)
    {
        // Tweens both sizes to -1 * 200 = -200, the value CloseAllMaskInstantly sets at once.
        ActiveMask(null, null, -1.0f, true, duration);
        ActiveMask(null, null, -1.0f, false, duration);
        ToggleCircleImage(false);
        if (OnAllClose != null)
        {
            InvokeHelper.CancelInvoke(closeAllMaskEnumerator);
            closeAllMaskEnumerator = InvokeHelper.Invoke(OnAllClose, duration);
        }
    }
    
    public void DeactiveMask()
    {
        gameObject.SetActive(false);
        // Hides the object and stops the size tweens. The circle's own scale tween is not stopped
        // here.
        TkUtils.KillTween(firstMaskTweener);
        TkUtils.KillTween(secondMaskTweener);
    }
    #endregion //Public_Methods

    #region Private_Methods
    private void CloseAllMaskInstantly()
    {
        uiMaskBackgroundImage.material.SetFloat(firstHighlightSize, -200.0f);
        uiMaskBackgroundImage.material.SetFloat(secondHighlightSize, -200.0f);
    }

    private void SetHighLightAreaPos(bool isFirstOne = true)
    {
        string maskPosString = string.Empty;
        TkUICircle currentSelectedCircle = null;
        Vector3 targetPos = Vector2.zero;
        if (isFirstOne && firstTargetCamera != null && firstTargetTransform != null)
        {
            maskPosString = firstHighlightPos;
            targetPos = firstTargetCamera.WorldToScreenPoint(firstTargetTransform.position);
        }
        else if(!isFirstOne && secondTargetCamera != null && secondTargetTransform != null)
        {
            currentSelectedCircle = uiCircle;
            maskPosString = secondHighlightPos;
            targetPos = secondTargetCamera.WorldToScreenPoint(secondTargetTransform.position);
        }
        if(currentSelectedCircle != null)
        {
            // The screen point is converted back to world space with the UI camera so the circle
            // sits over the highlight, at a fixed z of -1.
            Vector3 circlePos = uiCamera.ScreenToWorldPoint(targetPos);
            currentSelectedCircle.transform.position = new Vector3(circlePos.x, circlePos.y, -1.0f);
        }
        uiMaskBackgroundImage.material.SetVector(maskPosString, new Vector4(targetPos.x, targetPos.y, 0.0f, 0.0f));
        SetScaleFactor();
    }

    private void SetScaleFactor()
    {
        uiMaskBackgroundImage.material.SetFloat("_ScaleFactor", scaleFactor);
    }

    private void InitScaleFactor()
    {
        const float logBase = 2f;
        const float scaleWeight = 1f;
        float widthDiv = Screen.width / 1920f;
        float heightDiv = Screen.height / 1080f;
        float widthLog = Mathf.Log(widthDiv, logBase);
        float heightLog = Mathf.Log(heightDiv, logBase);
        // With scaleWeight 1 the lerp returns heightLog, so the factor is 2 to the power
        // log2(height / 1080), which equals height / 1080. A screen 2160 pixels high gives 2, 540
        // gives 0.5, and the width has no effect.
        float logWeightedAverage = Mathf.Lerp(widthLog, heightLog, scaleWeight);
        scaleFactor = Mathf.Pow(logBase, logWeightedAverage);
    }
    #endregion //Private_Methods
}
