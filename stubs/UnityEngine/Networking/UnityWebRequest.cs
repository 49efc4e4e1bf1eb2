// Stand-in for the Unity engine's UnityWebRequest, DownloadHandler and UnityWebRequestAsyncOperation:
// GET and form POST requests sent for real (loopback and file:// only, see WebFetch), the answer's
// bytes and text, the result kind and error, and an operation a coroutine can yield until done.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        byte[] body;
        string contentType;
        WebFetch fetch;
        bool aborted;

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds before the request is given up; 0 waits for ever.</summary>
        public int timeout { get; set; }
        DownloadHandler handler;
        public DownloadHandler downloadHandler { get { return handler; } set { handler = value; if (value != null) value.request = this; } }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            // Every request here gets a download handler, including one made directly with this
            // constructor; in Unity this constructor attaches no download or upload handler, and
            // only Get and Post add one.
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbPOST);
            request.body = formData.data;
            request.contentType = "application/x-www-form-urlencoded";
            return request;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (fetch != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            fetch = WebFetch.Start(method, url, body, contentType, timeout);
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this };
            operation.doneCheck = () => isDone;
            return operation;
        }

        public bool isDone { get { return aborted || (fetch != null && fetch.IsDone); } }

        public Result result
        {
            get
            {
                if (aborted) return Result.ConnectionError;
                if (fetch == null || !fetch.IsDone) return Result.InProgress;
                if (fetch.Error == null) return Result.Success;
                return fetch.ConnectionError ? Result.ConnectionError : Result.ProtocolError;
            }
        }

        public string error
        {
            get
            {
                if (aborted) return "Request aborted";
                return fetch != null && fetch.IsDone ? fetch.Error : null;
            }
        }

        public long responseCode { get { return fetch != null && fetch.IsDone ? fetch.ResponseCode : 0; } }

        internal byte[] ReceivedData { get { return isDone && !aborted ? fetch.Data : null; } }

        public void Abort()
        {
            if (fetch == null || fetch.IsDone) return;
            aborted = true;
            fetch.Abort();
        }

        public void Dispose() { Abort(); }

        public sealed override string ToString() { return method + " " + url; }
    }

    /// <summary>The answer's body, available once the request is done.</summary>
    public class DownloadHandler : IDisposable
    {
        internal UnityWebRequest request;
        public byte[] data { get { return request?.ReceivedData; } }
        public string text { get { byte[] d = data; return d == null ? null : Encoding.UTF8.GetString(d); } }
        public bool isDone { get { return request != null && request.isDone; } }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }
}
