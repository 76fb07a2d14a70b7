/*
 * Data loading errors, with None as 0, so an unset value is None.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum LoadingError {
		None = 0,
		CacheError,
		DifferentCacheVersion,
		CannotConnect
	}
}
