/// <summary>
/// The module version and the separate API version, kept as strings.
/// </summary>
public class CPModuleVersion
{
    public const string moduleVersion = "0.9.0";

    //The API version of a module
    public const string apiVersion = "1";
}
