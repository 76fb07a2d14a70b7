/*
 * Alien run state: plays the run clip, releases the nav agent toward a newly found target, and on
 * arrival switches to the jump-inside state.
 */
using UnityEngine;

public class TKFSMStateAlien_Run : TkFSMState
{
  private TkAnimalBase animal;

  public TKFSMStateAlien_Run(TkAnimalBase animal)
  {
    this.stateID = TkFSMAlienStateID.AlienStateID_Run;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    this.animal.AnimalAnimationPlayer.Play(TKAlienAnimationClipName.Run);
    this.animal.AnimalNavMeshHelper.ToggleStopAgent(false);
    this.animal.AnimalNavMeshHelper.FindNewTarget();
  }

  public override void Execute()
  {
    // Polled on every Execute; the agent keeps moving until the helper reports arrival.
    if (!this.animal.AnimalNavMeshHelper.IsArrivedDestination(true))
      return;
    this.SwitchToJumpIn();
    // Among these alien states, only the run state's entry releases the agent again.
    this.animal.AnimalNavMeshHelper.ToggleStopAgent(true);
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToJumpIn()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(TkFSMAlienStateID.AlienStateID_JumpInside);
  }
}
