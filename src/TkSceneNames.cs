/// <summary>
/// Manage scene names to be shared to help find each of the scenes.
/// </summary>
public class TkSceneNames
{
    /// <summary>
    /// These must match the scene names in the build settings.
    /// </summary>
    public const string SplashScreen = "start";
    public const string GameScene = "GameMap";

}
