/// <summary>
/// Two orientations: Portrait is 0, and so the default, and LandScape is 1.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait = 0,
	LandScape = 1
}
