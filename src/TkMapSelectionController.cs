/*
 * Runs the map selection panel: it slides the panel in and out, wires each map button plus a back
 * and a delete button, and counts how many maps have save data. Picking a map stores its id as the
 * current map and raises OnMapSelected; delete mode switches every map button into its delete
 * state instead. Before the tutorial is finished it only records the first button's id as the
 * default map.
 */
using UnityEngine;
using DG.Tweening;
using System;
using DRATEREX.Base;

public class TkMapSelectionController : MonoBehaviour
{
    public System.Action BackButtonPressed;
    public System.Action OnMapSelected;

    [SerializeField]
    private TkMapSelectionButton[] buttons;
    [SerializeField]
    private TKUIBasicButton backButton;
    [SerializeField]
    private TkMapSelectionDeleteButton deleteButton;
    [SerializeField]
    private float hideYPosition = 1100f;
    /// <summary>
    /// Tween duration in seconds for the slide, not a speed.
    /// </summary>
    [SerializeField]
    private float moveSpeed = 1f;

    private Tween moveTween;
    private bool inDeleteMode;
    private RectTransform myRectTransform;

    private int totalSavedMaps;

    public void Initialise()
    {
        // With no data manager neither branch runs; before the tutorial only the default id is
        // set, so myRectTransform is assigned only once the tutorial is completed.
        if (TkDataManager.Instance != null && TkDataManager.Instance.IsTutorialCompleted)
        {
            myRectTransform = this.GetComponent<RectTransform>();
            InitialiseButtons();
            HideMapSelection();
        }
        else if (TkDataManager.Instance != null && TkDataManager.Instance.IsTutorialCompleted == false)
        {
            SetUpDefaultMapID();
        }
    }

    void OnDestroy()
    {
        CleanAllListeners();
        TkUtils.KillTween(moveTween);
    }

    private void InitialiseButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Initialise();
            // Counts maps with save data; this count decides whether the delete button is shown.
            if (buttons[i].HasSaveData)
            {
                totalSavedMaps++;
            }

            buttons[i].OnMapSelected += OnMapSelectionButtonPressed;
            buttons[i].OnMapDataDeleted += OnMapDataDeleted;
        }
        backButton.Initialise();
        deleteButton.Initialise();
        backButton.OnButtonPressed += OnBackButtonPressed;
        deleteButton.OnButtonPressed += OnDeleteButtonPressed;
    }

    private void OnMapDataDeleted()
    {
        totalSavedMaps--;
        // When the last saved map is deleted in delete mode, e.g. two saved maps both deleted, the
        // count reaches 0, the delete button hides and delete mode ends once hiding completes.
        if (totalSavedMaps == 0 && inDeleteMode == true)
        {
            deleteButton.HideObject(() =>
            {
                //turn off delete mode
                ToggleDeleteMode(false);
            }, true);
        }
    }

    private void OnMapSelectionButtonPressed(string id)
    {
        // Selection is ignored in delete mode; otherwise all inputs are disabled first so no
        // second tap can start another selection or go back while this one is handled.
        if (inDeleteMode == false)
        {
            backButton.ToggleInput(false);
            deleteButton.ToggleInput(false);
            ToggleMapSelectionButtonInput(false);

            //Set current id
            TkMapInfo curMapInfo = new TkMapInfo();
            curMapInfo.ID = id;
            TkDataManager.Instance.CurrentMapInfo = curMapInfo;

            if (OnMapSelected != null)
            {
                OnMapSelected();
            }
        }
    }

    public void OnBackButtonPressed()
    {
        if (inDeleteMode == true)
        {
            ToggleDeleteMode(false);
        }

        // Must follow ToggleDeleteMode, which ends by re-enabling map button input.
        ToggleMapSelectionButtonInput(false);
        HideMapSelection();
        deleteButton.HideObject(null, true);
        if (BackButtonPressed != null)
        {
            BackButtonPressed();
        }
    }

    private void OnDeleteButtonPressed()
    {
        if (inDeleteMode == false)
        {
            ToggleDeleteMode(true);
        }
        else
        {
            ToggleDeleteMode(false);
        }
    }

    private void ToggleDeleteMode(bool on)
    {
        inDeleteMode = on;
        deleteButton.ToggleDeleteModeSprite(on);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (on == true)
            {
                buttons[i].ActivateDeleteMode();
            }
            else
            {
                buttons[i].DeactivateDeleteMode(true);
            }
        }

        // Map buttons are re-enabled both on entering and on leaving delete mode.
        ToggleMapSelectionButtonInput(true);
    }

    public void OnCameraMovedToMapSelection()
    {
        ToggleMapSelectionButtonInput(true);
        backButton.ToggleInput(true);
    }

    #region Show/Hide Object After Intro Animation
    public void ShowMapSelection()
    {
        TkUtils.KillTween(moveTween);
        moveTween = myRectTransform.DOAnchorPos3D(Vector3.zero, moveSpeed);
        // The delete button shows only when at least one map has save data.
        if (totalSavedMaps > 0)
        {
            deleteButton.ShowObject(null);
        }
    }

    private void HideMapSelection()
    {
        TkUtils.KillTween(moveTween);

        moveTween = myRectTransform.DOAnchorPos3D(new Vector3(0, hideYPosition, 0), moveSpeed);
        backButton.ToggleInput(false);
    }
    #endregion

    #region Extra
    private void ToggleMapSelectionButtonInput(bool on)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].ToggleInput(on);
        }
    }

    private void CleanAllListeners()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].OnMapSelected -= OnMapSelectionButtonPressed;
            buttons[i].OnMapDataDeleted -= OnMapDataDeleted;
        }
        backButton.OnButtonPressed -= OnBackButtonPressed;
        deleteButton.OnButtonPressed -= OnDeleteButtonPressed;
    }

    /// <summary>
    /// Uses the first inspector button's id so data saving has a current map during the tutorial.
    /// </summary>
    private void SetUpDefaultMapID()
    {
        if (buttons[0] != null)
        {
            TkMapInfo curMapInfo = new TkMapInfo();

            curMapInfo.ID = buttons[0].ID;
            TkDataManager.Instance.CurrentMapInfo = curMapInfo;
        }
        else
        {
            Debug.LogError("No default map id set for data saving");
        }


    }
    #endregion
}
