/*
 * Cross promotion module kinds, numbered 0 to 3 in order.
 */
namespace DRATEREX.CrossPromotion
{
	public enum CPModuleType {
		CPNews,
		CPPromo,
		CPAboutUs,
		CpSettings
	}
}
