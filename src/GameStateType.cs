/// <summary>
/// The game states a flow stage can hold. Serialized as a number in the stages, so new members go
/// at the end.
/// </summary>
public enum GameStateType
{
    None,
    CleaningState,
    BuildingState,
    DestructionState,
    FreeFlow,
    TutorialControlsState,
    TutorialCleaningState,
    TutorialWallBuildingState,
    TutorialRoofBuildingState,
    TutorialDestructionState,
    TutorialDrivingToGridState,
    TutorialCameraRotationState,
    TutorialPostTutorialState
}
