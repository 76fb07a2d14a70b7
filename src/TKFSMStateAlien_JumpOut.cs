/*
 * Alien state that plays the jump-out clip and sound, then moves to the run state once the clip
 * has finished.
 */
using UnityEngine;

public class TKFSMStateAlien_JumpOut : TkFSMState
{
  private float startTime;
  private float jumpOutAnimationLength;
  private TkAnimalBase animal;

  public TKFSMStateAlien_JumpOut(TkAnimalBase animal)
  {
    this.stateID = TkFSMAlienStateID.AlienStateID_JumpOut;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    this.startTime = Time.time;
    ((TkAlienSoundHelper) this.animal.AnimalSoundHelper).PlayJumpOutsideSound();
    this.animal.AnimalAnimationPlayer.Play(TKAlienAnimationClipName.JumpOut);
    // Only a failed length lookup reaches the error log; entering still completes.
    if (this.animal.AnimalAnimationPlayer.TryGetClipLength(TKAlienAnimationClipName.JumpOut, out this.jumpOutAnimationLength))
      return;
    Debug.LogError("Can not get clip:Surprised + Jump out");
  }

  public override void Execute()
  {
    // Polled on every Execute: a start of 4.0 and a length of 0.8 means the switch to run happens
    // on the first tick after 4.8.
    if ((double) Time.time <= (double) this.startTime + (double) this.jumpOutAnimationLength)
      return;
    this.SwitchToRun();
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToRun()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(TkFSMAlienStateID.AlienStateID_Run);
  }
}
