/*
 * Shows a pop-up tutorial screen whose surface displays a render texture, then lets the player
 * dismiss it. ShowScreen creates the texture on first use and puts it on the screen material. It
 * passes the texture with the hint type to OnStartShowTutorialScreenAction so a listener can fill
 * it, then scales the screen up from zero. The next button pops in later, and its press and
 * release handlers are attached only after that pop-in finishes. Releasing the button shrinks the
 * screen to half size; when that tween ends, the screen raises
 * OnCompletedHideTutorialScreenAction, hides the button and deactivates itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class TkTutorialScreen : MonoBehaviour 
{
    public System.Action<MapHintType, RenderTexture> OnStartShowTutorialScreenAction;  //param defind hintType, play video media
    public System.Action OnCompletedHideTutorialScreenAction;

    [SerializeField]
    private Transform screenTransform = null;
    [SerializeField]
    private TkDotweenAttributes showScreenDotween = null;
    [SerializeField]
    private TkDotweenAttributes hideScreenDotween = null;
    [SerializeField]
    private float playHintDuration = 5f;


    private TkUIPressableObject nextButton = null;
    private Material screenMaterial = null;
    private RenderTexture hintRenderTexture = null;
    private TkParticlePlayer particlePlayer = null;

    /// <summary>
    /// Each tween handle is killed before it is replaced, so a new scale animation never fights an
    /// unfinished one on the same transform.
    /// </summary>
    private Tweener scaleNextButtonTweener = null;
    private Tweener scaleTutorialScreenTweener = null;
    private IEnumerator showNextButtonEnumerator = null;

    

    /// <summary>
    /// Must run before ShowScreen: it caches the button, the material and the particle player, and
    /// leaves the button inactive with input off until ShowNextButton.
    /// </summary>
    public void Initialise()
    {
        nextButton = GetComponentInChildren<TkUIPressableObject>();
        // Reading .material gives this renderer its own material instance, so assigning
        // mainTexture later changes only this screen.
        screenMaterial = screenTransform.GetComponent<MeshRenderer>().material;
        particlePlayer = GetComponent<TkParticlePlayer>();

        particlePlayer.Initialise();
        nextButton.Initialise();
        nextButton.gameObject.SetActive(false);
        nextButton.ToggleInput(false);
    }

    public void ShowScreen(MapHintType hintType)
    {
        CreateRT();

        if (OnStartShowTutorialScreenAction != null)
        {
            OnStartShowTutorialScreenAction(hintType, hintRenderTexture);
        }

        TkUtils.KillTween(scaleTutorialScreenTweener);

        // Starting at zero scale before activating keeps the screen from appearing at full size;
        // the tween then grows it to one.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);

        scaleTutorialScreenTweener = transform.DOScale(Vector3.one, showScreenDotween.duration).SetEase(showScreenDotween.ease);

        // Hands ShowNextButton and playHintDuration to InvokeHelper.Invoke; the returned
        // enumerator is kept so OnDestroy can cancel it through InvokeHelper.CancelInvoke.
        showNextButtonEnumerator = InvokeHelper.Invoke(ShowNextButton, playHintDuration);
    }
    private void HideScreen()
    {
       // Removing itself first means a second release during the hide tween cannot start the hide
       // again.
       nextButton.OnButtonReleased -= HideScreen;
           
        LargerButton();

        particlePlayer.StopAll();

        TkUtils.KillTween(scaleTutorialScreenTweener);

        scaleTutorialScreenTweener =
            transform
                .DOScale(Vector3.one * 0.5f, hideScreenDotween.duration)
                .SetEase(hideScreenDotween.ease)
                .OnComplete(() => { OnCompletedHideScreen(); });
    }


    private void ShowNextButton()
    {
        TkUtils.KillTween(scaleNextButtonTweener);

        nextButton.transform.localScale = Vector3.zero;
        nextButton.gameObject.SetActive(true);

        scaleNextButtonTweener = nextButton.transform.DOScale(Vector3.one, 0.5f);
        scaleNextButtonTweener.SetEase(Ease.OutBack);
        scaleNextButtonTweener.OnComplete(OnCompleteShowNextButton);
    }
    private void HideNextButton()
    {
        TkUtils.KillTween(scaleNextButtonTweener);

        nextButton.transform.localScale = Vector3.one;
        scaleNextButtonTweener = nextButton.transform.DOScale(Vector3.zero, 0.5f);
        scaleNextButtonTweener.SetEase(Ease.InBack);
        scaleNextButtonTweener.OnComplete(OnCompleteHideNextButton);
    }

    private void SmallerButton()
    {
        // Unsubscribes itself, so only the first press in each showing shrinks the button to 0.8;
        // OnCompleteShowNextButton subscribes it again next time.
        nextButton.OnButtonPressed -= SmallerButton;

        TkUtils.KillTween(scaleNextButtonTweener);
        scaleNextButtonTweener = nextButton.transform.DOScale(Vector3.one * 0.8f, 0.1f);
        scaleNextButtonTweener.SetEase(Ease.Linear);
    }
    private void LargerButton()
    {
        TkUtils.KillTween(scaleNextButtonTweener);
        scaleNextButtonTweener = nextButton.transform.DOScale(Vector3.one, 0.2f);
        scaleNextButtonTweener.SetEase(Ease.OutBack);
    }


    //Hint Render Texture
    private void ClearRT()
    {
        if (hintRenderTexture != null)
        {
            Destroy(hintRenderTexture);
            hintRenderTexture = null;
        }
    }
    private void CreateRT()
    {
        // Created once and reused by later showings: 512x256, with a 24-bit depth buffer and 8x
        // antialiasing. It is released only by ClearRT in OnDestroy.
        if (hintRenderTexture == null)
        {
            hintRenderTexture = new RenderTexture(512, 256, 24, RenderTextureFormat.ARGB32);
            hintRenderTexture.autoGenerateMips = false;
            hintRenderTexture.antiAliasing = 8;

            screenMaterial.mainTexture = hintRenderTexture;    
        }
    }

    private void PlayScreenShineParticle()
    {
        particlePlayer.Play(TkParticleEnum.Tutorial_Screen_Shine_00, null, null, Vector3.one);
        particlePlayer.Play(TkParticleEnum.Tutorial_Screen_Shine_01, null, null, Vector3.one);
    }

    private void OnDestroy()
    {
        TkUtils.KillTween(scaleTutorialScreenTweener);
        TkUtils.KillTween(scaleNextButtonTweener);
        InvokeHelper.CancelInvoke(showNextButtonEnumerator);
        nextButton.OnButtonPressed -= SmallerButton;
        nextButton.OnButtonReleased -= HideScreen;

        ClearRT();
    }

    private void OnCompletedHideScreen()
    {
        if (OnCompletedHideTutorialScreenAction != null)
        {
            OnCompletedHideTutorialScreenAction();
        }
       
        HideNextButton();

        transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
    }

    private void OnCompleteShowNextButton()
    {
        nextButton.OnButtonPressed += SmallerButton;
        nextButton.OnButtonReleased += HideScreen;
        // Input is enabled only after both handlers are attached, so the button cannot be pressed
        // while it is still popping in.
        nextButton.ToggleInput(true);
    }
    private void OnCompleteHideNextButton()
    {
        nextButton.ToggleInput(false);
        nextButton.gameObject.SetActive(false);
    }
}
