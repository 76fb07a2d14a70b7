/*
 * Image loader contract: disk loads promise image data, while web loads return a promise with no
 * value. It also checks the cache and unloads content.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data {
	public interface ISpriteLoader {
		
		bool IsCached (string imageURL);
		IPromise<ImageData> LoadSpriteFromDisk (string imageURL);
		IPromise LoadSpriteFromWeb (string imageURL);
		void Unload (object imageContent);
	}
}
