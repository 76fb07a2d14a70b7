using UnityEngine;

/// <summary>
/// Grabbable physics object that can be reparented to the grabber and later returned to its scene
/// parent.
/// </summary>
public class TkGrabableObject : TkPhysicsObject
{
    private Transform defaultParent = null;
    
    protected TkParticlePlayer objectParticlePlayer = null;
    protected TkObjectRaycastHelper objectRaycastHelper = null;

    public TkParticlePlayer ObjectParticlePlayer
    {
        get { return objectParticlePlayer; }
    }
    
    public TkObjectRaycastHelper ObjectRaycastHelper
    {
        get { return objectRaycastHelper; }
    }
    
    /// <summary>
    /// Sets up parts and pieces for grab object.
    /// </summary>
    public override void Initialise()
    {
        // Set the default parent of the object so we can 
        // return it to its 'disabled' state later
        defaultParent = transform.parent;
        
        // The parent is captured before the base setup so it reflects the scene placement.
        base.Initialise();
    }

    protected override void SetupHelper()
    {
        base.SetupHelper();

        // Setup our parts and pieces
        objectRaycastHelper = GetComponentInChildren<TkObjectRaycastHelper>();
        // Both helpers are optional; a missing one stays null and callers of the getters must
        // check for it.
        objectParticlePlayer = GetComponent<TkParticlePlayer>();
        
        // Initialise parts and pieces
        if(objectRaycastHelper != null) {
            objectRaycastHelper.Initialise();
        }

        if(objectParticlePlayer != null) {
            objectParticlePlayer.Initialise();
        }
    }

    /// <summary>
    /// Provide relevant parent for object.
    /// This is used when the player grabs the object, so we can get their position,
    /// and when the player ungrabs the object, get their position to move it.
    /// </summary>
    /// <param name="bDefaultParent">Can we use the default parent? False use given parent.</param>
    /// <param name="parent">If parent param is null, we will use the default parent, otherwise this.</param>
    public void SetParent(bool bDefaultParent, Transform parent = null)
    {
        // worldPositionStays is true, so the object keeps its world pose when attached or
        // released.
        transform.SetParent((bDefaultParent || parent == null) ? defaultParent : parent, true);
    }
}
