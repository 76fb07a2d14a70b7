/// <summary>
/// Transitions asked of an animal's state machine from outside it; each value is the ID of the
/// animal state it leads to.
/// </summary>
public enum TkAnimalTransitionType
{
    GotoTarget = TkFSMStateID.AnimalStateID_RunToNextPoint,
    Greet = TkFSMStateID.AnimalStateID_Greet,
    DoPointAction = TkFSMStateID.AnimalStateID_Working
}
