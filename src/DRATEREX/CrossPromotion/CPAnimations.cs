/*
 * Animation states numbered from 100, with Loading set apart at 200; 0 names no member.
 */
namespace DRATEREX.CrossPromotion
{
	public enum CPAnimations
	{
		None = 100,
		AnimateIn,
		AnimateOut,
		Show,
		Hide,
		Loading = 200
	}
}
