/*
 * Base for managers that find their child map objects, initialise them and look them up by type.
 * InitialiseAllObjects gathers the active components of T under this object, skips the manager's
 * own object, calls Initialise on each, and records each one in both the caller's list and
 * mapObjectsList. GetMapObjects and GetMapObject compare exact runtime types, so subclasses of
 * targetType do not match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TkEnvironmentObjectManager : TkMapInitialisable
{
    private List<TkMapInitialisable> mapObjectsList = new List<TkMapInitialisable>();

    /// <summary>
    /// Each element is cast to TkMapInitialisable, so T is expected to be a TkMapInitialisable
    /// type. mapObjectsList is never cleared, so calling this again appends the same objects a
    /// second time.
    /// </summary>
    protected void InitialiseAllObjects<T>(out List<T> targetList)
    {
        List<T> environmentObjectList = new List<T>();
        gameObject.GetComponentsInChildren(false, environmentObjectList as List<T>);

        targetList = new List<T>();

        for (int i = 0; i < environmentObjectList.Count; i++)
        {
            TkMapInitialisable tkMapObject = environmentObjectList[i] as TkMapInitialisable;

            if (tkMapObject.gameObject != gameObject)
            {
                if (targetList != null)
                    targetList.Add(environmentObjectList[i]);

                mapObjectsList.Add(tkMapObject);
                tkMapObject.Initialise();
            }
        }
    }

    public List<TkMapInitialisable> GetMapObjects(Type targetType)
    {
        List<TkMapInitialisable> mapObjectList = new List<TkMapInitialisable>();

        for (int i = 0; i < mapObjectsList.Count; i++)
        {
            if (mapObjectsList[i].GetType() == targetType)
            {
                mapObjectList.Add(mapObjectsList[i]);
            }
        }

        return mapObjectList;
    }

    /// <summary>
    /// Returns the first match in the order objects were added, or null when none matches.
    /// </summary>
    public TkMapInitialisable GetMapObject(Type targetType)
    {
        TkMapInitialisable mapObject = null;

        for (int i = 0; i < mapObjectsList.Count; i++)
        {
            if (mapObjectsList[i].GetType() == targetType)
            {
                mapObject = mapObjectsList[i];
                break;
            }
        }

        return mapObject;
    }
}
