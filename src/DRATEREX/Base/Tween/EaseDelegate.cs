/*
 * Signature for easing functions that take four doubles and return a double.
 */
namespace DRATEREX.Base.Tween
{
	public delegate double EaseDelegate (double t, double b, double c, double d);
}
