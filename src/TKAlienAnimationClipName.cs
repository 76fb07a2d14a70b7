/// <summary>
/// Animation clip names the alien states pass to the animation player.
/// </summary>
public class TKAlienAnimationClipName
{
  public const string HideIdle = "Hide Idle";
  public const string JumpInside = "Jump inside";
  public const string Run = "Run";
  public const string JumpOut = "Surprised + Jump out";
}
