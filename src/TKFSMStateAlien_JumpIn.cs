/*
 * Alien state that plays the jump-inside clip and sound, then, once the clip's length has passed,
 * hands the state machine to the hide-idle state.
 */
using UnityEngine;

public class TKFSMStateAlien_JumpIn : TkFSMState
{
  private float startTime;
  private float jumpInAnimationLength;
  private TkAnimalBase animal;

  public TKFSMStateAlien_JumpIn(TkAnimalBase animal)
  {
    this.stateID = TkFSMAlienStateID.AlienStateID_JumpInside;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    // Execute measures elapsed time against this start.
    this.startTime = Time.time;
    ((TkAlienSoundHelper) this.animal.AnimalSoundHelper).PlayJumpInsideSound();
    this.animal.AnimalAnimationPlayer.Play(TKAlienAnimationClipName.JumpInside);
    this.animal.AnimalAnimationPlayer.TryGetClipLength(TKAlienAnimationClipName.JumpInside, out this.jumpInAnimationLength);
  }

  public override void Execute()
  {
    // The comparison is strict: with a start of 10.0 and a length of 1.2, the state stays until
    // Time.time exceeds 11.2.
    if ((double) Time.time <= (double) this.startTime + (double) this.jumpInAnimationLength)
      return;
    this.SwitchToHideIdle();
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToHideIdle()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(TkFSMAlienStateID.AlienStateID_HideIdle);
  }
}
