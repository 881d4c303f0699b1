// Stand-in for Unity's WWW: downloads http(s) URLs with HttpClient in the background and reads
// file:// URLs and plain paths; a coroutine that yields it waits until isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly object gate = new object();
        volatile bool done;
        byte[] data;
        long received, total = -1;
        string errorText;
        Texture2D tex;

        public string url { get; private set; }
        // As in Unity, a yielded WWW resumes its coroutine a frame later at the earliest, even when the
        // fetch thread is already done (else StartCoroutine returns after the coroutine has run on).
        readonly int frame = Time.frameCount;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(() => Fetch(postData));
        }

        async Task Fetch(byte[] postData)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null) request.Content = new ByteArrayContent(postData);
                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        total = response.Content.Headers.ContentLength ?? -1;
                        var buffer = new MemoryStream();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        {
                            var chunk = new byte[81920];
                            int n;
                            while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                            {
                                buffer.Write(chunk, 0, n);
                                received += n;
                            }
                        }
                        lock (gate) data = buffer.ToArray();
                        if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (!File.Exists(path)) errorText = "Couldn't open file " + path;
                    else
                    {
                        var bytes = File.ReadAllBytes(path);
                        total = received = bytes.Length;
                        lock (gate) data = bytes;
                    }
                }
            }
            catch (Exception e) { errorText = e.Message; }
            done = true;
        }

        public override bool keepWaiting => !done || Time.frameCount == frame;
        public bool isDone => done;
        public float progress => done ? 1f : total > 0 ? received / (float)total : 0f;
        public int bytesDownloaded => (int)received;
        public int size => done && data != null ? data.Length : 0;
        public string error => done ? errorText : null;
        public byte[] bytes { get { lock (gate) return done && data != null ? data : new byte[0]; } }
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = Texture2D.Placeholder();
                    tex.LoadImage(bytes);
                    tex.name = Path.GetFileName(url);
                }
                return tex;
            }
        }
        /// <summary>
        /// Returns the same readable texture as texture; Unity's textureNonReadable gives a texture
        /// whose pixels cannot be read back from script.
        /// </summary>
        public Texture2D textureNonReadable => texture;

        /// <summary>
        /// threeD and stream are ignored in this stub, while Unity uses them to build a 3D or
        /// streamed clip.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) =>
            AudioClip.FromBytes(Path.GetFileNameWithoutExtension(url), bytes, audioType);

        /// <summary>
        /// The body is empty: Unity's Dispose aborts a download still in progress, but here the
        /// background fetch runs on.
        /// </summary>
        public void Dispose() { }

    }
}
