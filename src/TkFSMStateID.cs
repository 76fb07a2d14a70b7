/// <summary>
/// Shared animal state IDs from 1001 up, clear of the alien and crane-clamp IDs 1–4; 0 is null.
/// </summary>
public class TkFSMStateID
{
    public const int NullStateID = 0;
    public const int AnimalStateID_Any = 1000;
    public const int AnimalStateID_StandIdle = 1001;
    public const int AnimalStateID_FollowPath = 1002;
    public const int AnimalStateID_Greet = 1003;
    public const int AnimalStateID_RunToNextPoint = 1004;
    public const int AnimalStateID_Cheer = 1005;
    public const int AnimalStateID_Working = 1006;
}
