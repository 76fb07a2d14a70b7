/*
 * Serializable array of UI objects that initialises each one in order; UIObjects hands out a
 * shallow copy of the array.
 */
using System;
using UnityEngine;

[Serializable]
public class UIObjectList
{
    public TkUIObject[] UIObjects
    {
        get { return (TkUIObject[])uiObjects.Clone(); }
    }


    [SerializeField]
    private TkUIObject[] uiObjects = null;


    public void Initialise()
    {
        foreach (var uiObject in uiObjects)
        {
            uiObject.Initialise();
        }
    }
}
