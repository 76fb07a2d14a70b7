/*
 * Wraps the required SoundPlayer component. Initialise must run before playback to fetch and
 * initialise the player and copy the global SFX setting. PlaySound then starts a sound only if one
 * of that name is not already playing, resets its pitch, and mutes it when SFX is off.
 */
using ZenvoRix;
using UnityEngine;

[RequireComponent (typeof (SoundPlayer))]
public class TkSoundHelper : MonoBehaviour {
    SoundPlayer soundPlayer;

    bool canPlaySFX = true;

    public virtual void Initialise () {
        soundPlayer = GetComponent<SoundPlayer> ();
        soundPlayer.Initialize ();

        if (TkGlobalSoundManager.Instance != null) {
            canPlaySFX = TkGlobalSoundManager.Instance.CanPlaySFX;
        }
    }

    public virtual int PlaySound (string soundName, Vector3? position = null) {
        // -1 comes back when the named sound is already playing, and no new instance starts.
        int id = -1;

        if (!soundPlayer.IsSoundPlaying (soundName)) {
            if (position.HasValue) {
                id = soundPlayer.Play (soundName, position.Value);
            } else {
                id = soundPlayer.Play (soundName);
            }
            ResetPitch (id);

            //play muted sfx if SFX is off
            if (!CanPlaySFX ()) {
                soundPlayer.SetVolume (id, 0f, true);
            }
        }

        return id;
    }

    public bool IsPlaying (int id) {
        return soundPlayer.IsSoundPlaying (id);
    }

    public bool IsPlaying (string soundName) {
        return soundPlayer.IsSoundPlaying (soundName);
    }

    public void StopSound (int id, float fadeOut = 0f) {
        // Pitch goes back to 1 before the stop, including any fade-out.
        ResetPitch (id);
        soundPlayer.Stop (id, fadeOut);
    }

    public void StopSound (string soundName, float fadeOut = 0f) {
        soundPlayer.Stop (soundName, fadeOut);
    }

    public void StopAll () {
        soundPlayer.StopAll ();
    }

    public void SetSoundPitch (int id, float pitch) {
        soundPlayer.SetPitch (id, pitch);
    }

    public void SetSoundVolume (int id, float vol) {
        soundPlayer.SetVolume (id, vol, true);
    }

    void ResetPitch (int id) {
        soundPlayer.SetPitch (id, 1f);
    }

    protected virtual bool CanPlaySFX () {
        return canPlaySFX;
    }
}
