// Stand-in for Unity's WWW (UnityEngine): file:// reads the file; http:// goes through HttpClient
// in the background, which honours the standard http_proxy setting. Pictures are decoded with
// StbImageSharp.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly string url;
        volatile bool done;

        public float progress { get; private set; }
        /// <summary>Null on success, else such as "404 Not Found".</summary>
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone => done;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                try { bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
                catch (Exception e) { error = e.Message; }
                progress = 1;
                done = true;
            }
            else
                Task.Run(Download);
        }

        async Task Download()
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                else
                {
                    long length = response.Content.Headers.ContentLength ?? 0;
                    using Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token);
                    MemoryStream data = new MemoryStream();
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, cancel.Token)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        progress = length > 0 ? (float)data.Length / length : 0;
                    }
                    bytes = data.ToArray();
                    progress = 1;
                }
            }
            catch (Exception e)
            {
                error = e is OperationCanceledException ? "Aborted" : e.Message;
            }
            done = true;
        }

        public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();

        /// <summary>PNG or JPEG, decoded.</summary>
        public Texture2D texture
        {
            get
            {
                ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height);
            }
        }

        /// <summary>Any file counts as a scene bundle; its scene is named after the file.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (error != null)
                    return null;
                AssetBundle bundle = new AssetBundle { name = Path.GetFileName(url) };
                if (AssetBundle.loaded.Add(bundle.name))
                    return bundle;
                Debug.Log("The bundle '" + bundle.name + "' can't be loaded: a bundle of that name is loaded already");
                return null;
            }
        }

        /// <summary>Stops a download: it ends with the error "Aborted".</summary>
        public void Dispose() => cancel.Cancel();
    }
}
