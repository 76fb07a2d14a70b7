/// <summary>
/// Builds the crane clamp's state machine. A TkFSMSystem receives four states, out of grid and in
/// grid, each with and without a block, and all of them share the same clamp helper. OnUpdateFSM
/// runs the current state's Execute, so it needs an instance built with a clamp. The parameterless
/// constructor creates no state system.
/// </summary>
public class TkCraneClampFSMHelper
{
	protected TkFSMSystem fsmSystem;

	protected TkCraneClampHelper craneClamp;

	public TkFSMSystem FsmSystem
	{
		get
		{
			return fsmSystem;
		}
	}

	public TkCraneClampFSMHelper()
	{
	}

	public TkCraneClampFSMHelper(TkCraneClampHelper craneClamp)
	{
		fsmSystem = new TkFSMSystem();
		this.craneClamp = craneClamp;
		SetupCraneClampState();
	}

	private void SetupCraneClampState()
	{
		TkFSMStateCraneClamp_OutGridWithBlock tObject = new TkFSMStateCraneClamp_OutGridWithBlock(craneClamp);
		TkFSMStateCraneClamp_OutGridWithoutBlock tObject2 = new TkFSMStateCraneClamp_OutGridWithoutBlock(craneClamp);
		TkFSMStateCraneClamp_InGridWithBlock tObject3 = new TkFSMStateCraneClamp_InGridWithBlock(craneClamp);
		TkFSMStateCraneClamp_InGridWithoutBlock tObject4 = new TkFSMStateCraneClamp_InGridWithoutBlock(craneClamp);
		fsmSystem.AddState(tObject);
		fsmSystem.AddState(tObject2);
		fsmSystem.AddState(tObject3);
		fsmSystem.AddState(tObject4);
	}

	public void OnUpdateFSM()
	{
		fsmSystem.CurrentState.Execute();
	}
}
