// Stand-in for the Unity engine's web transport behind WWW and UnityWebRequest: real HTTP to this
// machine's loopback addresses only, and file:// addresses read from disk, each on a background task.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebFetch
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public bool IsDone { get { return done; } }
        public long ResponseCode { get; private set; }
        public byte[] Data { get; private set; }
        /// <summary>Null on success; the reason otherwise.</summary>
        public string Error { get; private set; }
        /// <summary>True when the failure came before any answer (no connection, timeout, bad address).</summary>
        public bool ConnectionError { get; private set; }

        public static WebFetch Start(string method, string url, byte[] body, string contentType, int timeoutSeconds)
        {
            WebFetch fetch = new WebFetch();
            if (timeoutSeconds > 0) fetch.cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Task task = Task.Run(() => fetch.Run(method, url, body, contentType));
            lock (pending) pending.Add(task);
            return fetch;
        }

        static readonly System.Collections.Generic.List<Task> pending = new System.Collections.Generic.List<Task>();

        /// <summary>
        /// Lets the requests under way finish (up to a bound) before a frame resumes coroutines, so that an
        /// answer from this machine arrives in the next frame whatever the speed of the frames.
        /// </summary>
        internal static void WaitForPending(TimeSpan bound)
        {
            Task[] tasks;
            lock (pending) { pending.RemoveAll(t => t.IsCompleted); tasks = pending.ToArray(); }
            if (tasks.Length > 0) Task.WaitAll(tasks, bound);
        }

        public void Abort()
        {
            if (done) return;
            cancel.Cancel();
        }

        async Task Run(string method, string url, byte[] body, string contentType)
        {
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) { Fail("Invalid URL", true); return; }
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) { Fail("Cannot open file " + uri.LocalPath, true); return; }
                    Data = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    ResponseCode = 0;
                    return;
                }
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) { Fail("Unsupported protocol", true); return; }
                if (!IsLoopback(uri)) { Fail("Cannot resolve destination host", true); return; }
                using HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    if (contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using HttpResponseMessage response = await client.SendAsync(request, cancel.Token);
                ResponseCode = (long)response.StatusCode;
                Data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (ResponseCode >= 400) Error = "HTTP/1.1 " + ResponseCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) { Fail(cancel.IsCancellationRequested ? "Request aborted or timed out" : "Request timeout", true); }
            catch (HttpRequestException) { Fail("Cannot connect to destination host", true); }
            catch (IOException e) { Fail(e.Message, true); }
            finally { done = true; }
        }

        void Fail(string message, bool connection)
        {
            Error = message;
            ConnectionError = connection;
            Data = null;
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback) return true;
            return IPAddress.TryParse(uri.Host.Trim('[', ']'), out IPAddress address) && IPAddress.IsLoopback(address);
        }
    }
}
