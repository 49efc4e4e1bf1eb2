// Stand-in for the Unity engine's WWW: fetches an address (loopback HTTP or file://) on creation and
// keeps a coroutine waiting until the bytes are in; the bytes can be read as text or as an AssetBundle.
using System;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebFetch fetch;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            fetch = WebFetch.Start("GET", url, null, null, 0);
        }

        public string url { get; private set; }
        public bool isDone { get { return fetch.IsDone; } }
        public override bool keepWaiting { get { return !fetch.IsDone; } }
        /// <summary>Null while loading and on success.</summary>
        public string error { get { return fetch.IsDone ? fetch.Error : null; } }
        public byte[] bytes { get { return fetch.IsDone && fetch.Error == null ? fetch.Data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>The fetched bytes as a bundle; null until done or after a failure.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && fetch.IsDone && fetch.Error == null) bundle = new AssetBundle(fetch.Data);
                return bundle;
            }
        }

        public void Dispose() { fetch.Abort(); }
    }
}
