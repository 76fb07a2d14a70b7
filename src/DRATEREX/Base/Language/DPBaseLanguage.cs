/*
 * Lists supported languages numbered from 1, so 0, the value of an unset field, matches no named
 * language.
 */
namespace DRATEREX.Base.Language
{
	public enum DPBaseLanguage
	{
		ChineseSimplified = 1,
		ChineseTraditional = 2,
		Danish = 3,
		Dutch = 4,
		English = 5,
		Finnish = 6,
		French = 7,
		German = 8,
		Indonesian = 9,
		Italian = 10,
		Japanese = 11,
		Korean = 12,
		Portuguese = 13,
		Russian = 14,
		Spanish = 15,
		Swedish = 16,
		Turkish = 17,
	}
}
