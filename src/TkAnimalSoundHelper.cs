/*
 * Abstract sound helper for animals: Initialise stores the shared TkSoundHelper and calls
 * SetupSoundNames so each subclass fills in its names, and the play methods send a name together
 * with this object's position.
 */
using UnityEngine;

public abstract class TkAnimalSoundHelper : MonoBehaviour
{
    protected abstract void SetupSoundNames();

    protected TkSoundHelper soundPlayerHelper;
    protected bool isInitialised;
    protected string helloSoundName = string.Empty;
    protected string runAwaySoundName = string.Empty;

    public bool IsInitialised
    {
        get
        {
            return isInitialised; 
        }
    }
    public virtual void Initialise( TkSoundHelper soundPlayerHelper )
    {
        isInitialised = true;
        this.soundPlayerHelper = soundPlayerHelper;
        // The names stay empty until this runs.
        SetupSoundNames();
    }
    public void PlayHelloSound()
    {
        soundPlayerHelper.PlaySound( helloSoundName, transform.position );
    }

    public void PlayRunAwaySound()
    {
        soundPlayerHelper.PlaySound( runAwaySoundName, transform.position );
    }
}
