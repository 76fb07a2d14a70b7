/// <summary>
/// NONE is -1, so an unset value is 0, which is ROUND.
/// </summary>
public enum TkBlockShape
{
	NONE = -1,
	ROUND = 0,
	SQUARE = 1,
	TRIANGLE = 2
}
