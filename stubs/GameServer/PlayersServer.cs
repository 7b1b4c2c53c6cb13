// Stand-in for the game's server: the leaderboard (players) and push token (devices) API, in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Player
    {
        public string uuid;
        public string name;
        public int best_rating;
        public int total_rating;
        public int best_position;
        public int total_position;
    }

    public class PlayersServer
    {
        private const string m_PlayersPath = "/api/v1/players";
        private const string m_DevicesPath = "/api/v1/devices";
        private static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly object m_Lock = new object();
        private Thread m_Thread;

        public Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public List<Player> Players = new List<Player>();

        public PlayersServer(string _prefix)
        {
            m_Listener.Prefixes.Add(_prefix);
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Loop);
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
            m_Listener.Close();
        }

        private void Loop()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status;
                object body;
                lock (m_Lock)
                {
                    status = Handle(context.Request, out body);
                }
                HttpListenerResponse response = context.Response;
                response.StatusCode = status;
                response.ContentType = "application/json";
                byte[] bytes = body != null ? JsonSerializer.SerializeToUtf8Bytes(body, m_JsonOptions) : new byte[0];
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + status);
            }
        }

        private int Handle(HttpListenerRequest _request, out object _body)
        {
            _body = null;
            string path = _request.Url.AbsolutePath.TrimEnd('/');
            string method = _request.HttpMethod;
            if (method == "GET" && path == m_PlayersPath)
            {
                _body = ListPlayers(_request.QueryString["sort_by"], _request.QueryString["uuid"]);
                return 200;
            }
            if (method != "POST")
            {
                return 404;
            }
            NameValueCollection form = ReadForm(_request);
            if (path == m_PlayersPath)
            {
                string uuid = form["uuid"] ?? "";
                if (Players.Any(_p => _p.uuid == uuid))
                {
                    return 422;
                }
                Player player = new Player { uuid = uuid };
                Players.Add(player);
                Apply(player, form);
                _body = new { data = WithPositions(player) };
                return 201;
            }
            if (path.StartsWith(m_PlayersPath + "/"))
            {
                string uuid = Uri.UnescapeDataString(path.Substring(m_PlayersPath.Length + 1));
                Player player = Players.FirstOrDefault(_p => _p.uuid == uuid);
                if (player == null)
                {
                    return 404;
                }
                Apply(player, form);
                _body = new { data = WithPositions(player) };
                return 200;
            }
            if (path == m_DevicesPath)
            {
                string uuid = form["uuid"] ?? "";
                if (Tokens.ContainsKey(uuid))
                {
                    return 422;
                }
                Tokens[uuid] = form["token"];
                return 201;
            }
            if (path.StartsWith(m_DevicesPath + "/"))
            {
                if (form["_method"] != "PUT")
                {
                    return 405;
                }
                Tokens[Uri.UnescapeDataString(path.Substring(m_DevicesPath.Length + 1))] = form["token"];
                return 200;
            }
            return 404;
        }

        private object ListPlayers(string _sortBy, string _uuid)
        {
            List<Player> ranked = Players.Select(WithPositions).ToList();
            List<Player> data = _sortBy == "best_position"
                ? ranked.OrderBy(_p => _p.best_position).ToList()
                : ranked.OrderBy(_p => _p.total_position).ToList();
            if (_uuid == null)
            {
                return new { data = data };
            }
            Player player = ranked.FirstOrDefault(_p => _p.uuid == _uuid) ?? new Player { uuid = _uuid };
            return new { data = data, meta = new { player = new { data = player } } };
        }

        private Player WithPositions(Player _player)
        {
            return new Player
            {
                uuid = _player.uuid,
                name = _player.name,
                best_rating = _player.best_rating,
                total_rating = _player.total_rating,
                best_position = Players.OrderByDescending(_p => _p.best_rating).ToList().IndexOf(_player) + 1,
                total_position = Players.OrderByDescending(_p => _p.total_rating).ToList().IndexOf(_player) + 1
            };
        }

        private static void Apply(Player _player, NameValueCollection _form)
        {
            int value;
            _player.name = _form["name"];
            _player.best_rating = int.TryParse(_form["best_rating"], out value) ? value : 0;
            _player.total_rating = int.TryParse(_form["total_rating"], out value) ? value : 0;
        }

        private static NameValueCollection ReadForm(HttpListenerRequest _request)
        {
            using (StreamReader reader = new StreamReader(_request.InputStream, _request.ContentEncoding ?? Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }
    }
}
