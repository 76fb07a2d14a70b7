/*
 * Map components share this virtual Initialise, which does nothing unless overridden.
 */
using UnityEngine;

public abstract class TkMapInitialisable : MonoBehaviour
{
    public virtual void Initialise()
    {
        
    }
}
