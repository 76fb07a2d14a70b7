/*
 * Test groups A to G numbered 1 to 7, with None as 0.
 */
namespace DRATEREX.IAP.Overlay.Data {
	public enum ABTesting {
		None = 0,
		A,
		B,
		C,
		D,
		E,
		F,
		G
	}
}
