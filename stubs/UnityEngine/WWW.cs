// Stand-in for Unity's WWW (UnityEngine): an HTTP GET (or a POST of a WWWForm) run with System.Net.Http; done when the
// response arrives. A coroutine can yield it to wait.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool m_IsDone;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) { Start(url, null); }

        public WWW(string url, WWWForm form) { Start(url, form); }

        void Start(string url, WWWForm form)
        {
            if (url.IndexOf("://", StringComparison.Ordinal) < 0) url = "http://" + url;
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = form == null
                        ? await s_Client.GetAsync(url)
                        : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields));
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                m_IsDone = true;
            });
        }

        public bool isDone { get { return m_IsDone; } }

        // null when the request succeeded
        public string error { get { return m_IsDone ? m_Error : null; } }

        public string text { get { return m_IsDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        // the legacy name of text
        public string data { get { return text; } }
    }
}
