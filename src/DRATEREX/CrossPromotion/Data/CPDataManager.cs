/*
 * A Unity component, kept as one lazily created object, that turns a cross-promotion JSON document
 * (stored or from the backend) into a CPData. It converts the document's hex colour strings into
 * colours and its page addresses into absolute ones, then publishes the result in the static Data.
 * After that it loads every picture the document names with parallel WWW coroutines.
 * OnParseDataFinished reports true once all loads have ended, or false when the text could not be
 * read, in which case Data keeps its earlier value. Each new parse stops the picture loads still
 * running for the previous document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DRATEREX.Base;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Holds the parsed cross-promotion document and its pictures. A parse replaces Data at once, then
    /// loads every picture the document names through WWW; OnParseDataFinished follows once they are
    /// all in (or failed: a picture that cannot be loaded stays null).
    /// </summary>
    public class CPDataManager : MonoBehaviour
    {
        private static readonly string logTag = typeof(CPDataManager).Name;

        /// <summary>
        /// Set only by the Instance getter and cleared in OnDestroy; IsPresent reads it without
        /// creating the object.
        /// </summary>
        private static CPDataManager instance;

        /// <summary>
        /// Raised with false straight from Parse on a failed read, and with true from LoadImages
        /// after every picture load has ended.
        /// </summary>
        public event Action<bool> OnParseDataFinished;

        /// <summary>
        /// The last document parsed, or null before any.
        /// </summary>
        public static CPData Data { get; private set; }

        /// <summary>
        /// True once the pictures of the last document parsed are loaded; false while they load.
        /// </summary>
        public static bool ImagesHasBeenLoaded { get; private set; }

        public static bool IsPresent
        {
            get
            {
                return instance != null;
            }
        }

        /// <summary>
        /// Created on first use as its own object that survives scene loads.
        /// </summary>
        public static CPDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(CPDataManager).Name).AddComponent<CPDataManager>();
                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }

        /// <summary>
        /// Parses the stored document; without one (null) nothing changes.
        /// </summary>
        public void Initialize(string json)
        {
            if (json != null)
            {
                this.Parse(json, "stored");
            }
        }

        /// <summary>
        /// Unlike Initialize, this does not skip a null text before parsing.
        /// </summary>
        public void InitializeUsingRemoteData(string json)
        {
            this.Parse(json, "backend");
        }

        private void Parse(string json, string origin)
        {
            // Stops picture loads of an earlier document, so they cannot finish late and raise
            // OnParseDataFinished for a document that has been replaced.
            this.StopAllCoroutines();
            CPData data;
            try
            {
                data = JsonUtility.FromJson<CPData>(json);
            }
            catch (ArgumentException exception)
            {
                // JsonUtility throws ArgumentException for malformed JSON; the failure is logged
                // with its origin and treated as no document.
                DPLogger.Log(logTag, "Cannot read the " + origin + " data: " + exception.Message);
                data = null;
            }

            if (data == null)
            {
                this.RaiseParseDataFinished(false);
                return;
            }

            DPLogger.Log(logTag, "Read the " + origin + " data.");
            CPDataAboutUs aboutUs = data.aboutUs;
            // The derived values are filled in before Data is assigned, so readers of Data never
            // see the hex strings unconverted.
            aboutUs.headerBackgroundColor = ReadColor(aboutUs.headerBackgroundColorHex);
            aboutUs.newsletterBlock.buttonColor = ReadColor(aboutUs.newsletterBlock.buttonColorHex);
            aboutUs.rateUsBlock.buttonColor = ReadColor(aboutUs.rateUsBlock.buttonColorHex);
            aboutUs.footer.footerBGColor = ReadColor(aboutUs.footer.footerBGColorHex);
            data.newsPage.newsPageURL = ToAbsoluteAddress(data.newsPage.newsPageURL);
            data.promoPage.promoPageURL = ToAbsoluteAddress(data.promoPage.promoPageURL);
            // Data is published before its pictures exist; each sprite stays null until its own
            // load ends, and ImagesHasBeenLoaded is false meanwhile.
            Data = data;
            ImagesHasBeenLoaded = false;
            this.StartCoroutine(this.LoadImages(data));
        }

        private void RaiseParseDataFinished(bool isParsed)
        {
            if (this.OnParseDataFinished != null)
            {
                this.OnParseDataFinished(isParsed);
            }
        }

        #region Pictures

        /// <summary>
        /// Loads the document's pictures side by side.
        /// </summary>
        private IEnumerator LoadImages(CPData data)
        {
            CPDataAboutUs aboutUs = data.aboutUs;
            // Each load writes its sprite through a callback into this document object, not into
            // whatever Data holds later.
            List<IEnumerator> loads = new List<IEnumerator>
            {
                LoadImage(aboutUs.headerImageURL, sprite => aboutUs.headerSprite = sprite),
                LoadImage(aboutUs.newsletterBlock.frontImageURL, sprite => aboutUs.newsletterBlock.frontSprite = sprite),
                LoadImage(aboutUs.newsletterBlock.bgImageURL, sprite => aboutUs.newsletterBlock.bgSprite = sprite),
                LoadImage(aboutUs.rateUsBlock.frontImageURL, sprite => aboutUs.rateUsBlock.frontSprite = sprite),
                LoadImage(aboutUs.rateUsBlock.bgImageURL, sprite => aboutUs.rateUsBlock.bgSprite = sprite),
                LoadImage(data.promoPage.buttonImageURL, sprite => data.promoPage.buttonSprite = sprite),
            };
            foreach (CPDataSocialLink link in aboutUs.socialLinks)
            {
                // The foreach variable is fresh on each pass, so each callback writes to its own
                // link.
                loads.Add(LoadImage(link.imageURL, sprite => link.socialImageSprite = sprite));
            }

            // Every load is started before any is waited on, so they run side by side; waiting on
            // each in turn ends when the slowest one has finished.
            List<Coroutine> running = loads.ConvertAll(load => this.StartCoroutine(load));
            foreach (Coroutine load in running)
            {
                yield return load;
            }

            ImagesHasBeenLoaded = true;
            this.RaiseParseDataFinished(true);
        }

        private static IEnumerator LoadImage(string address, Action<Sprite> onLoaded)
        {
            // No request is made for a missing address, and the sprite stays null.
            if (string.IsNullOrEmpty(address))
            {
                yield break;
            }

            using (WWW request = new WWW(ToAbsoluteAddress(address)))
            {
                yield return request;
                // A 2x2 placeholder; LoadImage replaces its size with the decoded picture's size.
                Texture2D texture = new Texture2D(2, 2);
                // A network error or bytes that do not decode as an image leave the sprite unset.
                if (request.error != null || !texture.LoadImage(request.bytes))
                {
                    DPLogger.Log(logTag, "Cannot load the picture " + address + ": " + (request.error ?? "not an image"));
                    yield break;
                }

                // Covers the whole texture, with the pivot in the centre.
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = address;
                onLoaded(sprite);
            }
        }

        #endregion

        #region Reading

        /// <summary>
        /// An address as given when absolute, else taken from the program's folder; none stays none.
        /// </summary>
        private static string ToAbsoluteAddress(string address)
        {
            Uri absolute;
            if (string.IsNullOrEmpty(address))
            {
                return address;
            }

            if (Uri.TryCreate(address, UriKind.Absolute, out absolute))
            {
                return absolute.AbsoluteUri;
            }

            // A relative address is resolved against the program's folder; with that folder given
            // as a URI ending in a slash, "img/a.png" becomes a file URI inside the folder.
            return new Uri(new Uri(AppContext.BaseDirectory), address).AbsoluteUri;
        }

        /// <summary>
        /// A "#RRGGBB" or "#RRGGBBAA" text as a color; anything else is opaque white.
        /// </summary>
        private static Color32 ReadColor(string hex)
        {
            uint value;
            // TrimStart removes every leading '#'; a null text becomes empty and so falls through
            // to white.
            string digits = hex == null ? string.Empty : hex.TrimStart('#');
            if ((digits.Length != 6 && digits.Length != 8) || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return new Color32(255, 255, 255, 255);
            }

            // Six digits get an opaque alpha byte appended: "#FF8000" parses to 0xFF8000, which
            // becomes 0xFF8000FF, giving red 255, green 128, blue 0 and alpha 255.
            value = digits.Length == 6 ? (value << 8) | 0xFF : value;
            // Each cast keeps only the low eight bits of the shifted value.
            return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }

        #endregion

        private void OnDestroy()
        {
            // The reference is cleared only when the registered instance is the one being
            // destroyed, so destroying another copy leaves it in place.
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
