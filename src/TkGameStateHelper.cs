/*
 * Base component for tutorial state helpers; Initialise is an empty virtual hook that subclasses
 * may override.
 */
using UnityEngine;

public class TkGameStateHelper : MonoBehaviour
{
    public virtual void Initialise()
    {
        
    }
}
