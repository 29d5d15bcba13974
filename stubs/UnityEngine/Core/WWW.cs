// Stand-in for Unity's WWW: a file:// URL (or a plain path) is read from the local disk at once;
// a folder is an asset bundle (a bundle that the project holds no folder for answers blank
// placeholders). Other addresses answer an error, as with no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string m_path;
        byte[] m_bytes = new byte[0];
        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (url.Contains("://") && !url.StartsWith("file://")) error = "Could not resolve host: " + url;
            else if (Directory.Exists(path)) m_path = path;
            else if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
            else if (path.EndsWith(".assetbundle")) m_path = path;
            else error = "Couldn't open file " + path;
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always done, unlike Unity, where isDone stays false while loading.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public AssetBundle assetBundle { get { return m_path == null ? null : new AssetBundle(m_path); } }
        /// <summary>
        /// A blank 2x2, unlike Unity, which decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }

    public class WWWForm
    {
        readonly StringBuilder m_body = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (m_body.Length > 0) m_body.Append('&');
            m_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }
    }
}
