// Stand-in for UnityEngine.Networking over HttpClient. The environment variable
// UNITY_STANDIN_HOSTS ("name=127.0.0.1:port;...") points a host name in a URL at an address on this
// machine, over plain HTTP.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data => bytes;
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www) => Resources.PngTexture(www.downloadHandler.data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone { get => task.IsCompleted; internal set { } }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request made through this shared client gives up after ten seconds. A
        /// UnityWebRequest has no timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        public DownloadHandler downloadHandler { get; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; downloadHandler = handler; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandler());

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        /// <summary>Requests still on the wire; the host part lets real time pass while there are any.</summary>
        internal static int pending;

        async Task Send()
        {
            System.Threading.Interlocked.Increment(ref pending);
            try
            {
                using (var response = await client.GetAsync(Rewrite(url)))
                {
                    downloadHandler.bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) { isHttpError = true; error = "HTTP/1.1 " + (int)response.StatusCode; }
                }
            }
            catch (Exception e) { isNetworkError = true; error = e.GetBaseException().Message; }
            isDone = true;
            System.Threading.Interlocked.Decrement(ref pending);
        }

        internal static string Rewrite(string url)
        {
            var uri = new Uri(url);
            foreach (var pair in (Environment.GetEnvironmentVariable("UNITY_STANDIN_HOSTS") ?? "").Split(';').Where(p => p.Contains('=')))
            {
                var parts = pair.Split('=');
                if (string.Equals(parts[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + parts[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }
}
