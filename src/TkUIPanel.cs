/*
 * Panel for one vehicle type. At Initialise it collects every pressable child, indexes the
 * children by concrete type and keeps their input off except while the panel is fully shown. Show
 * and hide requests are ignored while panel functionality is off. TogglePanelFunctionality(false)
 * still hides the panel instantly through the base path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TkUIPanel : TkUIObject
{
    [SerializeField] private TkVehicleType targetVehicle;

    private TkUIPressableObject[] buttonsOnPanel;
    /// <summary>
    /// Keyed by each child's runtime type, so two children of the same concrete type make
    /// Dictionary.Add throw in Initialise.
    /// </summary>
    private Dictionary<Type, TkUIPressableObject> panelObjectsDictionary;
    private bool panelFunctionalityActive = true;

    public TkUIPressableObject[] GetButtonsOnPanel
    {
        get
        {
            // Returns a copy so callers cannot alter the panel's own array.
            return (TkUIPressableObject[])buttonsOnPanel.Clone();
        }
    }

    public TkVehicleType GetTargetVehicle
    {
        get
        {
            return targetVehicle;
        }
    }

    public bool PanelFunctionalityActive
    {
        get
        {
            return panelFunctionalityActive;
        }
    }

    public override void Initialise()
    {
        // GetComponentsInChildren also searches this GameObject and by default skips inactive
        // children.
        buttonsOnPanel = this.GetComponentsInChildren<TkUIPressableObject>();
        panelObjectsDictionary = new Dictionary<Type, TkUIPressableObject>();

        for (int i = 0; i < buttonsOnPanel.Length; i++)
        {
            TkUIPressableObject panelObject = buttonsOnPanel[i];
            panelObjectsDictionary.Add(panelObject.GetType(), panelObject);
            // Input is forced off after the child's Initialise, because the child's own starting
            // state may have turned it on; OnShowComplete turns it back on.
            panelObject.Initialise();
            panelObject.ToggleInput(false);
        }

        // Base runs last so that the panel's starting state, which may show the panel and enable
        // child input, sees the filled array.
        base.Initialise();
    }

    public void ToggleUIObjectsOnPanelInput(bool on)
    {
        foreach (TkUIPressableObject item in buttonsOnPanel)
        {
            item.ToggleInput(on);
        }
    }

    /// <summary>
    /// Child input goes off at the start of the hide, not when it completes.
    /// </summary>
    public override void HideObject(Action callback = null, bool disableGameObjectOnHide = true)
    {
        if (panelFunctionalityActive)
        {
            ToggleUIObjectsOnPanelInput(false);
            base.HideObject(callback, disableGameObjectOnHide);
        }
    }

    public override void HideObjectInstantly(Action callback = null, bool disableGameObjectOnHide = true)
    {
        if (panelFunctionalityActive)
        {
            ToggleUIObjectsOnPanelInput(false);
            base.HideObjectInstantly(callback, disableGameObjectOnHide);
        }
    }

    public override void ShowObject(Action callback = null)
    {
        if (panelFunctionalityActive)
        {
            base.ShowObject(callback);
        }
    }

    public override void ShowObjectInstantly(Action callback = null)
    {
        if (panelFunctionalityActive)
        {
            base.ShowObjectInstantly(callback);
        }
    }

    /// <summary>
    /// Children get input only once a show has finished, whether tweened or instant.
    /// </summary>
    protected override void OnShowComplete(Action callback)
    {
        ToggleUIObjectsOnPanelInput(true);
        base.OnShowComplete(callback);
    }

    /// <summary>
    /// Kills any move in progress before the flag changes.
    /// </summary>
    public void TogglePanelFunctionality(bool on)
    {
        TkUtils.KillTween(moveTween);
        panelFunctionalityActive = on;

        if (on == false)
        {
            // Calls the base directly because the override does nothing once the flag is false;
            // child input is not touched here.
            base.HideObjectInstantly();
        }
    }

    /// <summary>
    /// Exact type match: a base type or an unregistered type returns null.
    /// </summary>
    public TkUIPressableObject GetPanelObject(Type uiObjectType)
    {
        TkUIPressableObject objectToReturn = null;
        panelObjectsDictionary.TryGetValue(uiObjectType, out objectToReturn);
        return objectToReturn;
    }
}
