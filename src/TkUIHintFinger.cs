/*
 * Draws a tutorial hint finger on the UI that follows an object in another camera's view and plays
 * one of three looping animations over it. ShowFinger picks the anchor, which is a
 * TkTutorialHintAchorHelper under the target if there is one. It then stops any running tween or
 * coroutine, sets position, rotation and arrow, and starts a click, held-down or swipe animation.
 * After Initialise, Update re-projects the anchor every frame, so the finger tracks a moving
 * target. Click and held-down flip through fingerSprites in coroutines that bounce the index
 * between a minimum and the last sprite, while swipe uses a looping DOTween move.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TkUIHintFinger : TkUIObject 
{
    [Space(10)]
    [SerializeField]
    private TkFingerHeldDownAnimation fingerHeldDownAnimation = null;
    [SerializeField]
    private TkFingerSwipeAnimation fingerSwipeAnimation = null;
    [SerializeField]
    private TkFingerClickAnimation fingerClickAnimation = null;
    //fingerTransform
    [SerializeField]
    private Transform fingerAchor = null;
    [SerializeField]
    private RectTransform fingerTransform = null;
    [SerializeField]
    private RectTransform arrowTransform = null;
    [SerializeField]
    private Sprite fingerSpriteDefault = null;
    [SerializeField]
    private List<Sprite> fingerSprites = null;

    private Vector3 fingerDownLocalPosOffset = new Vector3(0, 120, 0);
    private Vector3 fingerLeftDirection = Vector3.zero;
    /// <summary>
    /// Euler angles applied to fingerTransform: left is no rotation, right flips 180 degrees around
    /// y, and down turns 160 degrees around z.
    /// </summary>
    private Vector3 fingerRightDirection = new Vector3(0, 180, 0);
    private Vector3 fingerDownDirection = new Vector3(0, 0, 160);

    private bool isInitialised = false; // become true after Initialise called
    private TkParticlePlayer fingerParticlePlayer = null;
    private Transform targetTransform = null;
    private Camera targetCamera = null;
    private Image fingerImage = null;
    private Tween hintTween = null;

    /// <summary>
    /// Shared by both sprite coroutines; only one runs at a time because each start goes through
    /// StopFingerCoroutine first.
    /// </summary>
    private int currentSpriteIndex = 0;
    private int clickNumber = 0;
    /// <summary>
    /// Direction of the sprite walk; UpdateSprite flips it at the ends of the range.
    /// </summary>
    private bool forwardPlay = false;

    private Coroutine YoyoHeldDownCoroutine = null;
    private Coroutine YoyoClickCoroutine = null;
	

    public override void Initialise()
    {
        isInitialised = true;
        fingerImage = fingerTransform.GetComponent<Image>();
        fingerParticlePlayer = GetComponentInChildren<TkParticlePlayer>();
        // Initialise must come before ShowFinger: fingerImage and the particle player are fetched
        // here, and Update does nothing until isInitialised is set.
        fingerParticlePlayer.Initialise();
    }

	void Update () 
    {
        if(isInitialised == true)
        {
            SetFingerWorldPosition();
        }
	}
    private void OnDestroy()
    {
        TkUtils.KillTween(hintTween);
        StopFingerCoroutine();
    }

    private void SetFingerWorldPosition()
    {
        // Does nothing until ShowOverObjectInWorld has supplied both a camera and a target.
        if (targetCamera != null && targetTransform != null)
        {
            // The target's world position goes to screen pixels through its own camera, then back
            // to world space through the UI camera, so the finger lands over the target on screen;
            // z is zeroed to keep the finger on the UI plane.
            Vector2 camToScreenTargetCoord = targetCamera.WorldToScreenPoint(targetTransform.position);
            Vector3 screenToWorldTargetCoord = TkUIManager.Instance.UICamera.ScreenToWorldPoint(new Vector3(camToScreenTargetCoord.x, camToScreenTargetCoord.y, 0));

            screenToWorldTargetCoord.z = 0;
            fingerAchor.position = screenToWorldTargetCoord;
        }   
    }
    private void SetFingerWorldRotation(UIHintFingerPointDirection fingerDirection)
    {
        Vector3 newLocalRotation = GetDirectionRotation(fingerDirection);
        fingerTransform.localEulerAngles = newLocalRotation;
    }
    private void ShowOverObjectInWorld(Camera targetCamera, Transform temTrans, UIHintFingerPointDirection fingerDirection, bool showArrow)
    {
        TkUtils.KillTween(hintTween);
        StopFingerCoroutine();

        this.targetCamera = targetCamera;
        this.targetTransform = temTrans;

        // Positioned once right away so the finger does not show at its previous spot before the
        // next Update.
        SetFingerWorldPosition();
        SetFingerWorldRotation(fingerDirection);

        if (fingerAchor.gameObject.activeSelf == false)
        {
            fingerAchor.gameObject.SetActive(true);
        }

        arrowTransform.gameObject.SetActive(showArrow);
    }
    public void HideHintFinger()
    {
        TkUtils.KillTween(hintTween);
        StopFingerCoroutine();

        fingerAchor.gameObject.SetActive(false);
    }

    //heldDown 
    public void PlayHeldDownAnimation()
    {
        currentSpriteIndex = fingerHeldDownAnimation.spriteMinimumIndex;
        fingerTransform.localPosition = fingerHeldDownAnimation.localPositionOffset;
        fingerTransform.localScale = Vector3.one;

        StopFingerCoroutine();
        YoyoHeldDownCoroutine = StartCoroutine(YoyoHeldDownAnimation());
    }
    //swipe
    public void PlaySwipeAnimation()
    {
        TkUtils.KillTween(hintTween);
        StopFingerCoroutine();

        fingerImage.sprite = fingerSpriteDefault;
        fingerTransform.localPosition = fingerSwipeAnimation.localPositionOffset;
        // Swipe uses the default sprite at 0.45 scale instead of the sprite sequence.
        fingerTransform.localScale = Vector3.one * 0.45f;

        // Moves x by swipeOffsetLocalPositionX from the offset position; with the defaults it
        // travels 80 units in 1 second, yoyos, and loops forever (-1) until the tween is killed.
        float localXPos = fingerTransform.localPosition.x + fingerSwipeAnimation.swipeOffsetLocalPositionX;
        hintTween = fingerTransform.DOLocalMoveX(localXPos, fingerSwipeAnimation.swipeTime, false).SetLoops(-1, fingerSwipeAnimation.loopType).SetEase(fingerSwipeAnimation.ease);
    }
    //click
    public void PlayClickAnimation()
    {
        currentSpriteIndex = fingerClickAnimation.spriteMinimumIndex;
        fingerTransform.localPosition = fingerClickAnimation.localPositionOffset;
        fingerTransform.localScale = Vector3.one;

        StopFingerCoroutine();
        YoyoClickCoroutine = StartCoroutine(YoyoClickAnimation());
    }
    //Helper
    private Vector3 GetDirectionRotation(UIHintFingerPointDirection fingerDirection)
    {
        // Any direction other than the three handled cases gets no rotation, the same as
        // Finger_Left.
        Vector3 returnRotation = Vector3.zero;
        switch (fingerDirection)
        {
            case UIHintFingerPointDirection.Finger_Left:
                returnRotation = fingerLeftDirection;
                break;
            case UIHintFingerPointDirection.Finger_Right:
                returnRotation = fingerRightDirection;
                break;
            case UIHintFingerPointDirection.Finger_Down:
                returnRotation = fingerDownDirection;
                break;
        }
        return returnRotation;
    }
    private void PlayFingerAnimation(UIHintFingerAniamtion fingerAnim)
    {
        switch (fingerAnim)
        {
            case UIHintFingerAniamtion.Finger_Click:
                PlayClickAnimation();
                break;

            case UIHintFingerAniamtion.Finger_HeldDown:
                PlayHeldDownAnimation();
                break;

            case UIHintFingerAniamtion.Finger_Swipe:
                PlaySwipeAnimation();
                break;
        }
    }
    //for public call
    public void ShowFinger(GameObject target, Camera targetCamera, UIHintFingerPointDirection fingerDirec, UIHintFingerAniamtion fingerAnim, bool showArrow = false)
    {
        Transform temTrans = null;
        
        TkTutorialHintAchorHelper anchorHelper = target.GetComponentInChildren <TkTutorialHintAchorHelper>();
        // A helper marker under the target replaces the target's own transform as the point to
        // follow.
        temTrans = anchorHelper != null ? anchorHelper.transform : target.transform;

        ShowOverObjectInWorld(targetCamera, temTrans, fingerDirec, showArrow);
        PlayFingerAnimation(fingerAnim);
    }
    public void ShowFingerParticle(bool isGreen)
    {
        if (fingerParticlePlayer != null)
        {
            Color particleColor = isGreen == true ? Color.green : Color.yellow;

            // Green or yellow is chosen by isGreen; the call is skipped while Initialise has not
            // yet set a particle player.
            fingerParticlePlayer.Play(null, null, Vector3.one * 10f, particleColor);
        }
    }
    public void StopFingerParticle()
    {
        if (fingerParticlePlayer != null)
        {
            fingerParticlePlayer.Stop();
        }
    }
    //stop finger coroutine
    private void StopFingerCoroutine()
    {
        if (YoyoHeldDownCoroutine != null)
        {
            StopCoroutine(YoyoHeldDownCoroutine);
            YoyoHeldDownCoroutine = null;
        }
        if (YoyoClickCoroutine != null)
        {
            StopCoroutine(YoyoClickCoroutine);
            YoyoClickCoroutine = null;
        }
    }
    /// <summary>
    /// Bounces currentSpriteIndex between minSpriteIndex and the last sprite: with 5 sprites and a
    /// minimum of 2, starting at 2 it shows 3, 4, 3, 2, 3 and so on. The clamp keeps the index
    /// inside the list even if the minimum is out of range.
    /// </summary>
    private void UpdateSprite(int minSpriteIndex)
    {
        if(currentSpriteIndex >= fingerSprites.Count-1)
        {
            forwardPlay = false;
        }
        else if(currentSpriteIndex <= minSpriteIndex)
        {
            forwardPlay = true;
        }

        if(forwardPlay == true)
        {
            currentSpriteIndex++;
        }
        else
        {
            currentSpriteIndex--;
        }

        currentSpriteIndex = Mathf.Clamp(currentSpriteIndex, 0, fingerSprites.Count - 1);
        fingerImage.sprite = fingerSprites[currentSpriteIndex];
    }
    //Coroutine
    IEnumerator YoyoHeldDownAnimation()
    {
        // The first UpdateSprite call moves off the minimum, so the first sprite shown is the
        // minimum plus one.
        currentSpriteIndex = fingerHeldDownAnimation.spriteMinimumIndex;

        while (true)
        {
            UpdateSprite(fingerHeldDownAnimation.spriteMinimumIndex);

            float waitTime = 0;
            // Pauses longest at the two ends: liftUpDuration at the minimum sprite and
            // heldDownTime on the last sprite. Between them each step waits fixedDeltaTime times
            // animationSpeed, e.g. 0.02 x 10 = 0.2 seconds.
            if (currentSpriteIndex == fingerHeldDownAnimation.spriteMinimumIndex)
            {
                waitTime = fingerHeldDownAnimation.liftUpDuration;
            }
            else if (currentSpriteIndex == fingerSprites.Count-1)
            {
                waitTime = fingerHeldDownAnimation.heldDownTime;
            }
            else
            {
                waitTime = Time.fixedDeltaTime * fingerHeldDownAnimation.animationSpeed;
            }

            yield return new WaitForSeconds(waitTime);
        }
    }
    IEnumerator YoyoClickAnimation()
    {
        currentSpriteIndex = fingerClickAnimation.spriteMinimumIndex;

        while (true)
        {
            UpdateSprite(fingerClickAnimation.spriteMinimumIndex);

            // Each step waits fixedDeltaTime times animationSpeed, but every second arrival at the
            // minimum sprite waits liftUpDuration instead, so the finger taps twice and then
            // pauses.
            float waitTime = Time.fixedDeltaTime * fingerClickAnimation.animationSpeed;
            if (currentSpriteIndex == fingerClickAnimation.spriteMinimumIndex)
            {
                clickNumber++;
                if (clickNumber % 2 == 0)
                {
                    clickNumber = 0;
                    waitTime = fingerClickAnimation.liftUpDuration;
                }
            }

            yield return new WaitForSeconds(waitTime);
        }
            
    }
    /// <summary>
    /// Tuning values for the held-down animation, shown in the inspector because the class is
    /// serializable.
    /// </summary>
    [System.Serializable]
    class TkFingerHeldDownAnimation
    {
        public Vector3 localPositionOffset = Vector3.zero;
        public int spriteMinimumIndex = 0; // -> index all reach lastest sprite -> index decrease till currentSpriteIndex < spriteMinimumIndex and loop again
        public float animationSpeed = 10f;
        public float liftUpDuration = 0.8f;
        public float heldDownTime = 2f;
    }
    /// <summary>
    /// Settings passed straight into the DOLocalMoveX tween in PlaySwipeAnimation.
    /// </summary>
    [System.Serializable]
    class TkFingerSwipeAnimation
    {
        public Vector3 localPositionOffset = Vector3.zero;
        public float swipeOffsetLocalPositionX = 80f;
        public float swipeTime = 1f;
        public LoopType loopType = LoopType.Yoyo;
        public Ease ease = Ease.Linear;
    }
    /// <summary>
    /// Click tuning; its default minimum of 2 keeps the first two sprites out of the tap loop.
    /// </summary>
    [System.Serializable]
    class TkFingerClickAnimation
    {
        public Vector3 localPositionOffset = Vector3.zero;
        public int spriteMinimumIndex = 2; // -> index all reach lastest sprite -> index decrease till currentSpriteIndex < spriteMinimumIndex and loop again
        public float animationSpeed = 10f;
        public float liftUpDuration = 0.8f;
    }
}
