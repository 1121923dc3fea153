// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine): a real HTTP GET, sent synchronously.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        string url;
        HttpResponseMessage response;

        public bool isNetworkError { get; private set; }
        public bool isHttpError => response != null && (int)response.StatusCode >= 400;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        /// <summary>
        /// This blocks until the response arrives, unlike Unity, whose request runs in the
        /// background after this returns.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            try
            {
                response = client.GetAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
            return new AsyncOperation();
        }

        public string GetResponseHeader(string name)
        {
            return response != null && response.Headers.TryGetValues(name, out var v) ? string.Join(", ", v) : null;
        }
    }
}
