/*
 * Manages a trigger box collider on the same object used for mouse detection, switching it between
 * a large and a small size set in the inspector.
 */
using UnityEngine;

/// <summary>
/// Handle editor behavior, called by editor prefab, use for mouse object collider detection only, add to editor prefab
/// </summary>
public class TkObjectRaycastHelper : MonoBehaviour
{
    private BoxCollider raycastTriggerCollider;

    [SerializeField]
    private Vector3 defaultSmallSize = Vector3.one * 4f;

    [SerializeField]
    private Vector3 defaultMaxSize = Vector3.one * 17f;

    public void Initialise()
    {
        // Requires a BoxCollider on this GameObject; the other methods do nothing until this has
        // run.
        this.raycastTriggerCollider = this.GetComponent<BoxCollider>();
        this.raycastTriggerCollider.isTrigger = true;
        // Detection starts with the large box.
        ScaleToBigSize();
    }

    public void ToggleTriggerCollider(bool on)
    {
        if (this.raycastTriggerCollider != null)
        {
            this.raycastTriggerCollider.enabled = on;
        }
    }

    public void ScaleToBigSize()
    {
        if (this.raycastTriggerCollider != null)
        {
            this.raycastTriggerCollider.size = defaultMaxSize;
        }
    }

    public void SetSmallSize()
    {
        if (this.raycastTriggerCollider != null)
        {
            this.raycastTriggerCollider.size = defaultSmallSize;
        }
    }
}
