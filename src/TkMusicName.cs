/// <summary>
/// Constant names for the normal and destruction background music tracks.
/// </summary>
public class TkMusicName
{
	public const string BackgroundMusicNormal = "BackgroundMusicNormal";
	public const string BackgroundMusicDestruction = "BackgroundMusicDestruction";
}
