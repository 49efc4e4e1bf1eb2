// Stand-in for the Unity engine's AssetBundle and AssetBundleRequest: a bundle here is the fetched
// bytes of one WAV file, and its asset loaded under any name as an AudioClip is that sound, named so.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly byte[] data;

        internal AssetBundle(byte[] data) { this.data = data; }

        /// <summary>Reads the asset; the request is done at once. The asset is null when the type is not
        /// AudioClip or the bytes are not a sound.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = null;
            if (type == typeof(AudioClip))
            {
                try { asset = AudioClip.FromWavBytes(data, name); }
                catch (Exception e) when (e is FormatException || e is System.IO.IOException || e is ArgumentException) { asset = null; }
            }
            return new AssetBundleRequest { asset = asset };
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
