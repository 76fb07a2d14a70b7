/// <summary>
/// Contract that reports whether a block is currently grabbed.
/// </summary>
public interface ITkVehicleConstruction
{
	bool HasGrabbedBlock();
}
