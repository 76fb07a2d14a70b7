using UnityEngine;

/// <summary>
/// base class for wrecking object
/// </summary>
public class TkWreckingObject : MonoBehaviour
{
    #region private

    /// <summary>
    /// object collider
    /// </summary>
    private Collider wreckingObjectCol;

    #endregion private

    #region fields

    /// <summary>
    /// can destruct yet
    /// </summary>
    private bool canDestruct = true;

    /// <summary>
    /// wrecking object type
    /// </summary>
    [SerializeField]
    protected TkWreckingObjectType wreckingObjectType;

    #endregion fields

    #region Fields

    /// <summary>
    /// can destruct yet
    /// </summary>
    public bool CanDestruct
    {
        get
        {
            return canDestruct;
        }
    }

    /// <summary>
    /// wrecking object type
    /// </summary>
    public TkWreckingObjectType WreckingObjectType
    {
        get
        {
            return wreckingObjectType;
        }
    }

    #endregion Fields

    /// <summary>
    /// initialises wrecking object
    /// </summary>
    public virtual void Initialise()
    {
        // Must run before ToggleCanDestruct(true), which uses this collider.
        wreckingObjectCol = GetComponent<Collider>();
    }

    /// <summary>
    /// toggles compatibility to smash this object
    /// </summary>
    public void ToggleCanDestruct(bool on)
    {
        canDestruct = on;

        if (on)
        {
            // irregular notifying trigger by resetting collider
            wreckingObjectCol.enabled = false;
            wreckingObjectCol.enabled = true;
        }
    }

    /// <summary>
    /// invoked when entered destructible trigger area
    /// </summary>
    public virtual void EnteredDestructible()
    {
    }
}
