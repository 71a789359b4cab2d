// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // isDone changes only at frame boundaries (EngineLoop.Frame), so that runs repeat.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };
        static readonly List<WWW> s_InFlight = new List<WWW>();

        // Called when an HTTP request has its answer; the start program prints them.
        public static Action<WWW> completed;

        readonly string m_Url;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        bool m_Done;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, (HttpContent)null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.m_Fields))
        {
        }

        WWW(string url, HttpContent content)
        {
            m_Url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                m_Done = true;
                return;
            }
            m_Task = Send(content);
            s_InFlight.Add(this);
        }

        async Task Send(HttpContent content)
        {
            try
            {
                using (HttpResponseMessage response = content == null
                    ? await s_Client.GetAsync(m_Url, m_Cancel.Token)
                    : await s_Client.PostAsync(m_Url, content, m_Cancel.Token))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        // Asset bundles are missing content: the bundle holds a blank placeholder.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // No request is sent and version is ignored: the WWW is done at once, unlike Unity,
            // which downloads the bundle or loads it from its cache.
            return new WWW(url, new AssetBundle(Path.GetFileNameWithoutExtension(url.Split('?')[0])));
        }

        WWW(string url, AssetBundle bundle)
        {
            m_Url = url;
            m_Bundle = bundle;
            m_Done = true;
        }

        internal static void AwaitInFlight(TimeSpan bound)
        {
            if (s_InFlight.Count == 0)
            {
                return;
            }
            var tasks = new List<Task>();
            foreach (WWW w in s_InFlight)
            {
                tasks.Add(w.m_Task);
            }
            try
            {
                Task.WaitAll(tasks.ToArray(), bound);
            }
            catch (AggregateException)
            {
            }
            foreach (WWW w in s_InFlight.ToArray())
            {
                if (w.m_Task.IsCompleted)
                {
                    w.m_Done = true;
                    s_InFlight.Remove(w);
                    if (completed != null)
                    {
                        completed(w);
                    }
                }
            }
        }

        internal static void ClearInFlight()
        {
            foreach (WWW w in s_InFlight)
            {
                w.m_Cancel.Cancel();
            }
            s_InFlight.Clear();
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Only 0 or 1, unlike Unity's WWW, whose progress rises through fractions while a download
        /// runs.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public AssetBundle assetBundle { get { return m_Bundle; } }

        public string text
        {
            get
            {
                return m_Done ? TextAsset.Decode(m_Bytes) : "";
            }
        }

        public void Dispose()
        {
            if (!m_Done)
            {
                m_Cancel.Cancel();
            }
        }
    }
}
