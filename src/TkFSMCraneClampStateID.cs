/// <summary>
/// State IDs pairing in-grid or out-of-grid with holding or not holding a block; 0 is null.
/// </summary>
public class TkFSMCraneClampStateID
{
    public const int NullStateID = 0;
    public const int CraneClampStateID_InGrid_GrabbedBlock = 1;
    public const int CraneClampStateID_InGrid_NoGrabbedBlock = 2;
    public const int CraneClampStateID_OutGrid_GrabbedBlock = 3;
    public const int CraneClampStateID_OutGrid_NoGrabbedBlock = 4;
}
