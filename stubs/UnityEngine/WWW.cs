// Stand-in for the Unity engine: UnityEngine.WWW, a real download in the background: http(s):// addresses
// through HttpClient, file:// addresses from the local disk (read at once and done from the next frame,
// so runs repeat exactly). A coroutine that yields it waits until done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Fetches one address; isDone turns true once the data or the error is there.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] data = Array.Empty<byte>();
        private string failure;
        private volatile float fraction;
        private volatile bool done;
        private readonly int readyFrame = Time.frameCount + 1;

        /// <summary>
        /// Starts the download at once.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
            {
                this.Fetch(url).Wait();
            }
            else
            {
                Task.Run(() => this.Fetch(url));
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return this.done && Time.frameCount >= this.readyFrame; }
        }

        /// <summary>
        /// The part received, 0..1 (stays 0 while the length is unknown); 1 once done.
        /// </summary>
        public float progress
        {
            get { return this.isDone ? 1f : this.fraction; }
        }

        /// <summary>
        /// Null while running and on success; else what went wrong ("404 Not Found", a missing file, ...).
        /// </summary>
        public string error
        {
            get { return this.isDone ? this.failure : null; }
        }

        /// <summary>
        /// The data received (the body also for an error status); empty until done.
        /// </summary>
        public byte[] bytes
        {
            get { return this.isDone ? this.data : Array.Empty<byte>(); }
        }

        /// <summary>
        /// The bytes read as UTF-8 (a byte order mark left out).
        /// </summary>
        public string text
        {
            get
            {
                byte[] content = this.bytes;
                int start = content.Length >= 3 && content[0] == 0xEF && content[1] == 0xBB && content[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(content, start, content.Length - start);
            }
        }

        public override bool keepWaiting
        {
            get { return !this.isDone; }
        }

        /// <summary>
        /// Aborts a download still running; it then ends with an error.
        /// </summary>
        public void Dispose()
        {
            this.cancel.Cancel();
        }

        private async Task Fetch(string address)
        {
            string problem = null;
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    this.data = File.ReadAllBytes(uri.LocalPath);
                }
                else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    problem = await this.Download(uri);
                }
                else
                {
                    problem = "Unsupported protocol: " + uri.Scheme;
                }
            }
            catch (Exception e)
            {
                problem = e.Message;
            }
            this.failure = problem;
            this.done = true;
        }

        /// <summary>
        /// Reads the body in pieces so progress moves; gives the error for a status outside 2xx.
        /// </summary>
        private async Task<string> Download(Uri uri)
        {
            using (HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, this.cancel.Token))
            using (Stream stream = await response.Content.ReadAsStreamAsync(this.cancel.Token))
            {
                long length = response.Content.Headers.ContentLength ?? 0;
                MemoryStream received = new MemoryStream();
                byte[] piece = new byte[65536];
                int count;
                while ((count = await stream.ReadAsync(piece, 0, piece.Length, this.cancel.Token)) > 0)
                {
                    received.Write(piece, 0, count);
                    if (length > 0)
                    {
                        this.fraction = Math.Min(1f, (float)received.Length / length);
                    }
                }
                this.data = received.ToArray();
                return response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }
    }
}
