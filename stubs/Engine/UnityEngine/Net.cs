// Stand-in for the Unity engine's web and bundle classes (WWW, WWWForm, AssetBundle) and the Android bridge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>Real HTTP with the framework's classes, done at once. Requests for the code's hosts (*.example) go to
    /// the server that the GAME_SERVER environment variable names (e.g. http://127.0.0.1:8080), with the path unchanged.</summary>
    public partial class WWW : IDisposable
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        /// <summary>
        /// Each request finishes inside the constructor, so isDone is always true and progress 1,
        /// unlike Unity's WWW, which works asynchronously.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// The stub gives a fresh blank 2x2 texture on each read and never decodes the downloaded
        /// bytes as Unity does.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public AssetBundle assetBundle { get { return error == null && bytes != null ? new AssetBundle { name = url } : null; } }

        public WWW(string url) { Send(url, null, null); }
        public WWW(string url, WWWForm form) { Send(url, form.data, form.headers); }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            var h = new Dictionary<string, string>();
            if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value.ToString();
            Send(url, postData, h);
        }

        public static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri u;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u) || !u.Host.EndsWith(".example")) return url;
            // The code's own WebRequests to that host (a HEAD for a bundle's size) go the same way.
            lock (hooked)
                if (hooked.Add(u.Scheme + "://" + u.Authority + "/")) WebRequest.RegisterPrefix(u.Scheme + "://" + u.Authority + "/", new Redirecting());
            int start = url.IndexOf(u.Authority, StringComparison.Ordinal) + u.Authority.Length;
            return server.TrimEnd('/') + url.Substring(start);
        }

        static readonly HashSet<string> hooked = new HashSet<string>();
        class Redirecting : IWebRequestCreate { public WebRequest Create(Uri uri) { return WebRequest.Create(Redirect(uri.OriginalString)); } }

        void Send(string url, byte[] body, Dictionary<string, string> headers)
        {
            this.url = url;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(Redirect(url));
                req.Timeout = req.ReadWriteTimeout = 30000;
                req.Method = body == null ? "GET" : "POST";
                if (headers != null)
                    foreach (var h in headers)
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
                        else req.Headers[h.Key] = h.Value;
                if (body != null)
                    using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                using (var resp = (HttpWebResponse)req.GetResponse())
                    Read(resp);
            }
            catch (WebException e)
            {
                error = e.Message;
                var resp = e.Response as HttpWebResponse;
                if (resp != null) { using (resp) Read(resp); error = (int)resp.StatusCode + " " + resp.StatusDescription; }
            }
            catch (Exception e) { error = e.Message; }
        }

        void Read(HttpWebResponse resp)
        {
            using (var s = resp.GetResponseStream())
            using (var m = new MemoryStream()) { s.CopyTo(m); bytes = m.ToArray(); }
            foreach (string k in resp.Headers.AllKeys) responseHeaders[k.ToUpperInvariant()] = resp.Headers[k];
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var w = new WWW(url);
            // A cache is never read, so every call downloads again; a successful download only
            // records the url and version.
            if (w.error == null) Caching.Add(url, version);
            return w;
        }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        /// <summary>
        /// The encoding is ignored, and EscapeDataString writes a space as %20 where Unity's
        /// EscapeURL writes +.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s, Encoding e) { return Uri.UnescapeDataString(s); }
        public void Dispose() { }
    }

    public partial class WWWForm
    {
        readonly string boundary = "----standin" + DateTime.Now.Ticks;
        readonly List<byte[]> parts = new List<byte[]>();
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=" + boundary } }; } }
        public void AddField(string name, string value) { Part("Content-Disposition: form-data; name=\"" + name + "\"\r\n\r\n", Encoding.UTF8.GetBytes(value ?? "")); }
        public void AddBinaryData(string name, byte[] data, string fileName = "file.dat", string mime = "application/octet-stream")
        {
            Part("Content-Disposition: form-data; name=\"" + name + "\"; filename=\"" + fileName + "\"\r\nContent-Type: " + mime + "\r\n\r\n", data);
        }
        void Part(string head, byte[] data) { parts.Add(Encoding.UTF8.GetBytes("--" + boundary + "\r\n" + head).Concat(data).Concat(Encoding.UTF8.GetBytes("\r\n")).ToArray()); }
        public byte[] data { get { return parts.SelectMany(p => p).Concat(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n")).ToArray(); } }
    }

    /// <summary>A downloaded bundle: its assets are blank placeholders (missing art).</summary>
    public partial class AssetBundle : Object
    {
        public Object Load(string name) { return Resources.Load("Bundle/" + name, typeof(GameObject)); }
        public Object Load(string name, Type type) { return Resources.Load("Bundle/" + name, type); }
        /// <summary>
        /// LoadAll always gives an empty array, and Contains answers true for any name, unlike a
        /// real bundle.
        /// </summary>
        public Object[] LoadAll() { return new Object[0]; }
        public bool Contains(string name) { return true; }
        public void Unload(bool all) { }
    }

    /// <summary>The Android bridge: logs each call, and runs a runnable handed to it (runOnUiThread);
    /// calls and fields that give a Java object give one named by the call, others the type's default.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        void Record(string method, object[] args)
        {
            Debug.Log("Android: " + className + "." + method + "(" + string.Join(",", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            foreach (var runnable in args.OfType<AndroidJavaRunnable>()) runnable();
        }
        T Java<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + name) : default(T); }
        public void Call(string method, params object[] args) { Record(method, args); }
        public T Call<T>(string method, params object[] args) { Record(method, args); return Java<T>(method); }
        public void CallStatic(string method, params object[] args) { Record(method, args); }
        public T CallStatic<T>(string method, params object[] args) { Record(method, args); return Java<T>(method); }
        public T GetStatic<T>(string field) { return Java<T>(field); }
        public void Dispose() { }
    }
    public partial class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
