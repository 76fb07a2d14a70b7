/// <summary>
/// String constants naming six piano music entries, Music01 to Music06, without the An_ prefix that
/// the other clip name classes use.
/// </summary>
public class TkAnimationPianolName
{
    public const string Piano_Music01						= "Music01";
    public const string Piano_Music02						= "Music02";
    public const string Piano_Music03						= "Music03";
    public const string Piano_Music04						= "Music04";
    public const string Piano_Music05						= "Music05";
    public const string Piano_Music06						= "Music06";
}
