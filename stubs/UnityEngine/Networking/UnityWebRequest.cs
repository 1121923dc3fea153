// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine): a real HTTP GET, sent synchronously.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    responseCode = (long)r.StatusCode;
                    foreach (var h in r.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in r.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    downloadHandler.text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public string GetResponseHeader(string name)
        {
            return headers.TryGetValue(name, out string v) ? v : null;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public override bool isDone { get { return true; } }
    }
}
