/*
 * Component that exposes a map info set in the Unity inspector.
 */
using UnityEngine;

public class TkTestMapInfo : MonoBehaviour
{
    [SerializeField]
    private TkMapInfo testMapInfo;

    public TkMapInfo TestMapInfo
    {
        get { return this.testMapInfo; }
    }
}
