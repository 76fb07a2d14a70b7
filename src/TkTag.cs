/// <summary>
/// Holds the UIIgnoreChangeColor tag name as a shared string constant.
/// </summary>
public class TkTag
{
    public const string UIIgnoreChangeColor = "UIIgnoreChangeColor";
}
