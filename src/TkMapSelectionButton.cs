/*
 * Shows one map save slot and reacts to its release. Initialise builds the slot's file paths from
 * the data path and id, loads a thumbnail and leaves input off. A normal release raises
 * OnMapSelected with the id. In delete mode, which starts only when save data was found, the
 * button shakes, and a release deletes both files, shows the no-data sprite and raises
 * OnMapDataDeleted.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class TkMapSelectionButton : TKUIBasicButton
{
    [SerializeField]
    private string id = "Map_";

    [SerializeField]
    private Image thumbnailImage = null;
    [SerializeField]
    private float shakeAngle = 5f;
    [SerializeField]
    private Sprite noDataSprite = null;
    [SerializeField]
    private Sprite defaultThumbnailSprite = null;

    [SerializeField]
    private GameObject deleteModeObject = null;

    public Action<string> OnMapSelected = null;
    public Action OnMapDataDeleted = null;

    private Texture2D screenshotTexture = null;

    private Sprite thumbnailSprite = null;

    private string screenShotPath;

    private string saveDataPath;

    private int thumbnailWidth = 1;
    private int thumbnailHeight = 1;

    private Tween shakeTween = null;

    private bool inDeleteMode = false;

    private bool hasSaveData = false;

    private bool canPlaySounds = true;

    public bool HasSaveData
    {
        get { return hasSaveData; }
    }

    public string ID
    {
        get { return id; }
    }

    public override void Initialise()
    {
        myUITransform = GetComponent<RectTransform>();
        uiSelectable = GetComponentInChildren<Selectable>();
        eventTrigger = GetComponentInChildren<UnityEngine.EventSystems.EventTrigger>();
        imagesInObject = GetComponentsInChildren<Image>();
        
        SetUpInput();

        // LoadScreenShot cuts its sprite from these sizes, taking an 800 by 600 rect from the
        // bottom-left corner of the loaded image.
        thumbnailWidth = 800;
        thumbnailHeight = 600;

        // With the default id "Map_", the files are DataPath + "Map__Screenshot.png" and DataPath
        // + "Map_", so the save data file has no extension.
        screenShotPath = TkDataManager.Instance.DataPath + id + "_Screenshot.png";
        saveDataPath = TkDataManager.Instance.DataPath + id;

        ToggleInput(false);

        LoadScreenShot();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        DestroyTextures();
        TkUtils.KillTween(shakeTween);
    }

    protected override void SendObjectReleasedEvent()
    {
        if(!inDeleteMode && OnMapSelected != null)
            OnMapSelected(id);
    }

    protected override void OnReleasedAction()
    {
        if(inDeleteMode)
            DeleteData();
    }

    private void LoadScreenShot()
    {
        bool saveScreenShotFilePresent = System.IO.File.Exists(screenShotPath);
        bool savedDataFilePresent = System.IO.File.Exists(saveDataPath);

        // Both files must exist for the slot to count as saved. With only the save file, the
        // default thumbnail shows but hasSaveData stays false, so delete mode will not start for
        // it. With only the screenshot, nothing changes.
        if(saveScreenShotFilePresent && savedDataFilePresent != false) {
            // Load up the screenshot and save data
            screenshotTexture = new Texture2D(1, 1);
            // LoadImage replaces the 1 by 1 placeholder size with the decoded image's size.
            screenshotTexture.LoadImage(System.IO.File.ReadAllBytes(screenShotPath));

            thumbnailSprite = Sprite.Create(screenshotTexture, new Rect(0.0f, 0.0f, thumbnailWidth, thumbnailHeight), Vector2.zero);
            thumbnailImage.sprite = thumbnailSprite;

            hasSaveData = true;
        } else if (!saveScreenShotFilePresent) {
            if(savedDataFilePresent) {
                // No screenshot, but has save data, load default image
                thumbnailImage.sprite = defaultThumbnailSprite;
            }
        }
    }

    public void ActivateDeleteMode()
    {
        // Sounds go off even when there is nothing to delete, so such a slot stays silent when
        // pressed.
        canPlaySounds = false;

        if(hasSaveData) {
            TkUtils.KillTween(shakeTween);

            inDeleteMode = true;
            // The old tween is killed first so loops cannot stack. This one rotates to shakeAngle
            // on z in 0.2 seconds, then back, and repeats without end.
            shakeTween = myUITransform.DOLocalRotate(new Vector3(0, 0, shakeAngle), 0.2f).SetLoops(-1, LoopType.Yoyo);

            deleteModeObject.SetActive(true);
       }
    }

    public void DeactivateDeleteMode(bool activateSounds)
    {
        TkUtils.KillTween(shakeTween);

        inDeleteMode = false;
        canPlaySounds = activateSounds;

        // Killing the tween leaves the button mid-swing, so its rotation is reset here.
        myUITransform.localEulerAngles = Vector3.zero;

        deleteModeObject.SetActive(false);
    }

    protected override void PlayPressedSound()
    {
        if(inDeleteMode) {
            TkIntro.Instance.SoundHelper.PlaySound("ui_save_delete");
        } else if(canPlaySounds) {
            TkIntro.Instance.SoundHelper.PlaySound("ui_save_select");
        }
    }
    
    private void DeleteData()
    {
        // Passing false keeps sounds off after the delete.
        DeactivateDeleteMode(false);

        bool saveScreenShotFilePresent = System.IO.File.Exists(screenShotPath);
        bool savedDataFilePresent = System.IO.File.Exists(saveDataPath);

        thumbnailImage.sprite = noDataSprite;

        if(saveScreenShotFilePresent)
            System.IO.File.Delete(screenShotPath);

        if(savedDataFilePresent)
            System.IO.File.Delete(saveDataPath);

        if(OnMapDataDeleted != null)
            OnMapDataDeleted();

        // Handlers of OnMapDataDeleted still see HasSaveData as true.
        hasSaveData = false;
    }

    protected override void PlayPressedEffect()
    {
        // Pressed effects are skipped while the button shakes.
        if(!inDeleteMode)
            base.PlayPressedEffect();
    }

    protected override void StopPressedEffect()
    {
        if(!inDeleteMode)
            base.StopPressedEffect();
    }

    private void DestroyTextures()
    {
        // Both objects were created at runtime in LoadScreenShot and are destroyed here along with
        // the button.
        if(screenshotTexture != null) {
            Destroy(screenshotTexture);
        }

        if(thumbnailSprite != null) {
            Destroy(thumbnailSprite);
        }
    }
}
