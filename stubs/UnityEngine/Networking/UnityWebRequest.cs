// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler,
// UnityWebRequestAsyncOperation): real http, https and file:// requests. A request runs to its end
// (or its timeout) when it is sent and its operation is done at once, so a coroutine waiting on it
// resumes on the next frame whatever the wall clock does.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() };

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 means the default bound of 10 seconds.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation(this);
            // The request always goes out as a bodiless GET, since the method property is never
            // passed on, whereas Unity sends with whatever method is set.
            error = WebFetch.Get(url, timeout, out byte[] data, out long code, out bool networkError);
            responseCode = code;
            isNetworkError = networkError;
            if (downloadHandler != null) downloadHandler.data = data;
            isDone = true;
            operation.Complete();
            return operation;
        }

        public void Dispose() => downloadHandler = null;
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
    }

    /// <summary>One blocking fetch shared by UnityWebRequest and WWW.</summary>
    static class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>Returns the error text (null on success) in Unity's words.</summary>
        internal static string Get(string url, int timeoutSeconds, out byte[] data, out long responseCode, out bool networkError)
        {
            data = null;
            responseCode = 0;
            networkError = true;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return "Malformed URL";
            try
            {
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    responseCode = 200;
                }
                else
                {
                    // A timeout of 0 becomes a 10-second bound here, whereas in Unity 0 means no
                    // timeout at all, and file reads get no bound in this stub.
                    using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 10));
                    using var response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri), cts.Token);
                    using var body = new MemoryStream();
                    response.Content.ReadAsStream(cts.Token).CopyTo(body);
                    data = body.ToArray();
                    responseCode = (long)response.StatusCode;
                    if (responseCode >= 400)
                    {
                        networkError = false;
                        return "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException) { return "Request timeout"; }
            catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.NameResolutionError) { return "Cannot resolve destination host"; }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is NotSupportedException)
            {
                return uri.IsFile ? "Cannot connect to destination host: " + e.Message : "Cannot connect to destination host";
            }
            networkError = false;
            return null;
        }
    }
}
