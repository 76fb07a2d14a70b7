/*
 * Fetches item pictures in two steps: LoadSpriteFromWeb starts a coroutine on the module's runner
 * that downloads an address and writes the bytes under the persistent data folder, and
 * LoadSpriteFromDisk reads that copy back and turns it into a sprite pivoted at its center.
 * IsCached lets a caller skip the first step when the copy already exists. Both steps find the
 * file through the same path derived from the address, so the same string must be given to each.
 * Unload destroys a sprite's texture and then the sprite itself.
 */
using System;
using System.Collections;
using System.IO;
using DRATEREX.IAP.Promises;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
    /// <summary>
    /// Loads item pictures: downloads them with WWW into the device's data folder, and makes sprites of the
    /// copies there. A relative address is taken from the program's folder.
    /// </summary>
    public class SpriteLoader : ISpriteLoader
    {
        public bool IsCached(string imageURL)
        {
            return File.Exists(CachePathOf(imageURL));
        }

        public IPromise<ImageData> LoadSpriteFromDisk(string imageURL)
        {
            Promise<ImageData> promise = new Promise<ImageData>();
            try
            {
                // The 2x2 size is only a start, since LoadImage replaces it with the picture's own
                // size. A false return, meaning bytes that are not a picture, becomes a
                // FormatException, and the catch turns it into a rejection, as it does a missing
                // file.
                Texture2D texture = new Texture2D(2, 2);
                if (!texture.LoadImage(File.ReadAllBytes(CachePathOf(imageURL))))
                {
                    throw new FormatException("Not a picture: " + imageURL);
                }

                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                promise.Resolve(new ImageData { Sprite = sprite });
            }
            catch (Exception e)
            {
                promise.Reject(e);
            }

            // The work is synchronous, so the promise is already resolved or rejected when it is
            // returned.
            return promise;
        }

        public IPromise LoadSpriteFromWeb(string imageURL)
        {
            Promise promise = new Promise();
            IAPRunner.Instance.StartCoroutine(Download(imageURL, promise));
            return promise;
        }

        public void Unload(object imageContent)
        {
            Sprite sprite = imageContent as Sprite;
            if (sprite != null)
            {
                // Any object that is not a Sprite, null included, is ignored.
                UnityEngine.Object.Destroy(sprite.texture);
                UnityEngine.Object.Destroy(sprite);
            }
        }

        private static IEnumerator Download(string imageURL, Promise promise)
        {
            WWW request = new WWW(AddressOf(imageURL));
            yield return request;
            if (request.error != null)
            {
                promise.Reject(new IOException("Picture " + imageURL + " not downloaded: " + request.error));
                yield break;
            }

            string path = CachePathOf(imageURL);
            // CreateDirectory makes the module and Images folders on the first download and does
            // nothing when they already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, request.bytes);
            promise.Resolve();
        }

        private static string AddressOf(string imageURL)
        {
            // A relative address is joined to the program folder as a file URI, while an absolute
            // address given as the second Uri replaces the base and comes out unchanged.
            return new Uri(new Uri(AppContext.BaseDirectory), imageURL).AbsoluteUri;
        }

        /// <summary>
        /// The copy's file, named by the address.
        /// </summary>
        private static string CachePathOf(string imageURL)
        {
            // Base64 can contain '/', which would split the name into folders, so '/' and '+' are
            // swapped for '_' and '-'. The same address always yields the same file name, which is
            // what lets IsCached and both load steps agree.
            string name = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(imageURL)).Replace('/', '_').Replace('+', '-');
            return Path.Combine(Application.persistentDataPath, IAP.IAPModuleKey, "Images", name);
        }
    }
}
