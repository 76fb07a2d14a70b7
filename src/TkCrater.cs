using UnityEngine;

/// <summary>
/// Class to manage the exploding crater of the volcano map.
/// </summary>
public class TkCrater : TkInteractionOnHitPlayer
{
    [SerializeField]
    private TkVisibilityMessenger visibilityMessenger; // communicates to the environment manager if the crater is out of sight

    [SerializeField]
    private TkParticlePlayer[] smokeParticlePlayers;
    
    [SerializeField]
    private TkParticleEnum particleOnHit = TkParticleEnum.None;

    private System.Collections.IEnumerator smokeToggle;
    private int soundId = -1;

    /// <summary>
    /// Initialise smoke particles and register with visibility messenger if applicable.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        foreach(TkParticlePlayer player in smokeParticlePlayers)
        {
            player.Initialise();
        }
        
        if (visibilityMessenger != null)
        {
            // Smoke starts off and only plays once the visibility messenger reports that the
            // crater is in view.
            StopSmoke(); // always deactivate smoke particles first, only play if there is a visible event to play them for
            
            visibilityMessenger.StartCheckingVisibility();
            visibilityMessenger.OnEnteredView += PlaySmoke;
            visibilityMessenger.OnExitView += StopSmoke;
        }
        else
        {
            // Without a messenger the smoke plays all the time.
            PlaySmoke();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        CancelSmokeEnumerator();
        if (visibilityMessenger != null)
        {
            visibilityMessenger.StartCheckingVisibility();
            visibilityMessenger.OnEnteredView -= PlaySmoke;
            visibilityMessenger.OnExitView -= StopSmoke;
        }
    }

    private void PlaySmoke()
    {
        CancelSmokeEnumerator();
        // The toggle is delayed by one frame; a new request first cancels the pending one, so only
        // the latest request runs.
        smokeToggle = InvokeHelper.Invoke(() =>
        {
            ToggleSmoke(true);
        }, Time.deltaTime);
    }
    
    private void StopSmoke()
    {
        CancelSmokeEnumerator();
        smokeToggle = InvokeHelper.Invoke(() =>
        {
            ToggleSmoke(false);
        }, Time.deltaTime);
    }

    /// <summary>
    /// Turn smoke particles on or off.
    /// </summary>
    private void ToggleSmoke(bool on)
    {
        foreach (TkParticlePlayer player in smokeParticlePlayers)
        {
            if (on)
            {
                player.Play();
            }
            else
            {
                player.Stop(true);
            }
        }

        // The manager may be gone during teardown, so sound is skipped and particles still toggle.
        if (TkEnvironmentManager.Instance != null)
        {
            if (on)
            {
                soundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_volcano_crater", transform.position);
            }
            else
            {
                // soundId is -1 if the loop sound never started.
                TkEnvironmentManager.Instance.SoundPlayer.StopSound(soundId, 0f);
            }
        }
    }

    private void CancelSmokeEnumerator()
    {
        if(smokeToggle != null)
        {
            InvokeHelper.CancelInvoke(smokeToggle);
        }
    }
    
    /// <summary>
    /// Play volcano explosion sound and turn smoke particles into explosion particles.
    /// </summary>
    protected override void OnHitAction(int animationIndex)
    {
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_crater_hit", transform.position);

        // With None only the hit sound plays and the smoke is left as it is.
        if (particleOnHit != TkParticleEnum.None)
        {
            foreach (TkParticlePlayer player in smokeParticlePlayers)
            {
                player.Play(particleOnHit);
            }
            TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_crater_eruption", transform.position);
        }
    }
}
