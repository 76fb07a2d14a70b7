/// <summary>
/// Adds nothing to TkSpawningMachine; block machines use its behaviour unchanged.
/// </summary>
public class TkBlockSpawningMachine : TkSpawningMachine
{

}
