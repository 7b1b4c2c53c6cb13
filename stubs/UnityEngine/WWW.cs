// Stand-in for the Unity engine's WWW and WWWForm over HttpClient. GAME_SERVER is the device's
// network: each request goes to that origin with its path and query kept; unset, requests fail at
// once and nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// GET without post data, POST with it; the reply is in when the constructor returns.
        /// </summary>
        public WWW(string _url, byte[] _postData, Dictionary<string, string> _headers)
        {
            string server = System.Environment.GetEnvironmentVariable("GAME_SERVER");
            isDone = true;
            if (string.IsNullOrEmpty(server))
            {
                error = "Cannot resolve destination host";
                return;
            }
            System.Uri uri = new System.Uri(new System.Uri(server), new System.Uri(_url).PathAndQuery);
            HttpRequestMessage request = new HttpRequestMessage(_postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (_postData != null)
            {
                request.Content = new ByteArrayContent(_postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            foreach (KeyValuePair<string, string> header in _headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            try
            {
                HttpResponseMessage response = s_Client.Send(request);
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (System.Exception exception)
            {
                error = exception.Message;
            }
        }
    }

    public class WWWForm
    {
        private List<string> m_Fields = new List<string>();

        public void AddField(string _name, string _value)
        {
            m_Fields.Add(System.Uri.EscapeDataString(_name) + "=" + System.Uri.EscapeDataString(_value ?? string.Empty));
        }

        public void AddField(string _name, int _value)
        {
            AddField(_name, _value.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); }
        }
    }
}
