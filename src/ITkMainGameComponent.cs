/// <summary>
/// Contract for a component with a single parameterless Initialise call.
/// </summary>
public interface ITkMainGameComponent
{
    void Initialise();
}
