/*
 * Block kinds for an about-us page; None is 0 and the others are numbered from 1.
 */
namespace DRATEREX.CrossPromotion {
public enum AboutUsBlockType {
	None = 0,
	ConnectWithPandaBlock = 1,
	NewsletterBlock,
	RateUsBlock,
	LearnMoreAboutBlock
	}
}
