/*
 * Two item sizes; Small is 0, so it is the default.
 */
namespace DRATEREX.IAP.Overlay.Data {
	public enum ItemSize {
		Small,
		Large
	}
}
