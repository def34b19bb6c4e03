// Stand-in for UnityEngine.WWW: the request is answered in-process when it is made (file:// URLs from disk, other
// hosts by the handlers in EngineHost.WebServices) and isDone turns true on the next frame. No network is used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WWW also has responseHeaders, uploadProgress and LoadImageIntoTexture, which this
    /// stub lacks.
    /// </summary>
    public class WWW : IDisposable
    {
        readonly int m_frame = Time.frameCount;
        bool m_disposed;
        byte[] m_bytes = new byte[0];

        public string url { get; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            try { Answer(url, postData, headers ?? new Dictionary<string, string>()); }
            catch (Exception e) { error = e.Message; }
        }

        void Answer(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var uri = new Uri(url);
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath)) m_bytes = File.ReadAllBytes(uri.LocalPath);
                else error = "Couldn't open file " + uri.LocalPath;
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable
                || !EngineHost.WebServices.TryGetValue(uri.Host, out Func<WebRequest, WebReply> handler))
            {
                error = "Could not resolve host: " + uri.Host;
                return;
            }
            WebReply reply = handler(new WebRequest { url = url, uri = uri, postData = postData, headers = headers });
            m_bytes = reply.body ?? new byte[0];
            if (reply.error != null) error = reply.error;
            else if (reply.status >= 400) error = reply.status + " " + (HttpStatusCode)reply.status;
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public bool isDone { get { return m_disposed || Time.frameCount > m_frame; } }
        /// <summary>
        /// Jumps from 0 to 1 on the next frame, with none of Unity's gradual download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public Texture2D texture { get { return Texture2D.FromPng(m_bytes); } }
        public void Dispose() { m_disposed = true; }
    }
}
