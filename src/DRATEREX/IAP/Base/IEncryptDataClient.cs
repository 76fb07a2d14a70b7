/*
 * Contract for a string key-value store: set, get with a fallback value, check whether a key
 * exists, and delete.
 */
namespace DRATEREX.IAP.Base
{
	public interface IEncryptDataClient
	{
		void SetString (string key, string value);
		string GetString (string key, string defaultValue = "");
		bool HasKey (string key);
		void DeleteKey (string key);
	}
}
