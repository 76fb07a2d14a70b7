/*
 * Singleton registry of map gates grouped by GateTarget. It opens one group by target, every
 * group, or only the groups counted as purchase-unlocked. Only the first instance to run
 * Initialise becomes Instance and initialises its gates; later instances do nothing. Opened groups
 * are removed from both lists, because their gates destroy themselves when they open.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkGateManager : MonoBehaviour, ITkMainGameComponent
{
    /// <summary>
    /// One serialised entry: a target and every gate that target opens.
    /// </summary>
    [System.Serializable]
    private class GatesOnMap
    {
        public GateTarget target;
        public TkGate[] gates;

        public void Initialise()
        {
            foreach (TkGate gate in gates)
            {
                gate.Initialise();
            }
        }
    }
    
    [SerializeField] 
    private List<GatesOnMap> gatesOnMap;

    //Contains Gates on the map that result in IAP unlocking
    private List<GatesOnMap> iapGates = new List<GatesOnMap>();

    /// <summary>
    /// Cleared in OnDestroy only while it still points to this object, so destroying a duplicate
    /// manager leaves the live one in place.
    /// </summary>
    private static TkGateManager _instance;
    public static TkGateManager Instance
    {
        get { return _instance; }
    }

    public void Initialise()
    {
        if (_instance == null)
        {
            _instance = this;
            
            foreach (GatesOnMap gate in gatesOnMap)
            {
                gate.Initialise();
            }
            
            SetIAPGates();
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void SetIAPGates()
    {
        for (int i = 0; i < gatesOnMap.Count; i++)
        {
            // Relies on enum order: targets strictly between IAPGateStart and IAPGateEnd count as
            // purchase-unlocked.
            if (gatesOnMap[i].target > GateTarget.IAPGateStart && gatesOnMap[i].target < GateTarget.IAPGateEnd)
            {
                iapGates.Add(gatesOnMap[i]);
            }
        }
    }

    public void OpenGate(GateTarget target, bool openInstantly = false)
    {
        // Only the first group with a matching target is opened, and an unknown target does
        // nothing. The opened group then leaves both lists, so later calls never touch its
        // destroyed gates.
        int gatesIndex = -1;
        for (int i = 0; i < gatesOnMap.Count; i++)
        {
            if (target == gatesOnMap[i].target)
            {
                for (int j = 0; j < gatesOnMap[i].gates.Length; j++)
                {
                    if (openInstantly)
                    {
                        gatesOnMap[i].gates[j].OpenInstantly();
                    }
                    else
                    {
                        gatesOnMap[i].gates[j].Open();
                    }
                }
                
                gatesIndex = i;
                break;
            }
        }
        
        if (gatesIndex >= 0)
        {
            RemoveGateFromList(ref iapGates, gatesOnMap[gatesIndex]);
            gatesOnMap.RemoveAt(gatesIndex);
        }
    }

    public void OpenAllGates(bool openInstantly = false)
    {
        OpenAllGatesInList(ref gatesOnMap, openInstantly);
    }

    public void OpenAllIAPGates(bool openInstantly = false)
    {
        OpenAllGatesInList(ref iapGates, openInstantly);
    }
    
    /// <summary>
    /// The list is taken by ref so the new empty list assigned at the end replaces the field
    /// itself. For example, OpenAllIAPGates leaves iapGates empty and gatesOnMap holding only the
    /// groups that were not purchase-unlocked.
    /// </summary>
    private void OpenAllGatesInList(ref List<GatesOnMap> refList, bool openInstantly = false)
    {
        for (int i = 0; i < refList.Count; i++)
        {
            for (int j = 0; j < refList[i].gates.Length; j++)
            {
                if (openInstantly)
                {
                    refList[i].gates[j].OpenInstantly();
                }
                else
                {
                    refList[i].gates[j].Open();
                }
            }

            // Reference comparison picks out the other list. Removing from it while refList is
            // being iterated works because the two are distinct lists.
            if (refList != gatesOnMap)
            {
                RemoveGateFromList(ref gatesOnMap, refList[i]);
            }
            if (refList != iapGates)
            {
                RemoveGateFromList(ref iapGates, refList[i]);
            }
        }

        // The passed list is replaced, and its groups are dropped from the other list so their
        // destroyed gates are not touched again.
        refList = new List<GatesOnMap>();
    }

    private void UpdateGateVisuals(ref List<GatesOnMap> refList, Sprite newSprite, TkParticleEnum particleToPlay)
    {
        for (int i = 0; i < refList.Count; i++)
        {
            for (int j = 0; j < refList[i].gates.Length; j++)
            {
                refList[i].gates[j].PlayParticle(particleToPlay);
            }
        }
    }

    /// <summary>
    /// GatesOnMap has no equality override, so Contains and Remove match the same instance, not an
    /// equal-looking entry.
    /// </summary>
    private void RemoveGateFromList(ref List<GatesOnMap> refList, GatesOnMap gate)
    {
        if (refList.Contains(gate))
        {
            refList.Remove(gate);
        }
    }
}
