/*
 * Looks up localized text from English text and delivers it through a promise.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface ILanguageTranslator
	{
			IPromise<string> GetLocalizedText(string englishText);
	}
}
