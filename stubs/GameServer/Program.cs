// Stand-in for the game's server: console entry point for the in-memory leaderboard/push server.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] _args)
        {
            string prefix = _args.Length > 0 ? _args[0] : "http://127.0.0.1:5080/";
            if (!prefix.EndsWith("/"))
            {
                prefix += "/";
            }
            PlayersServer server = new PlayersServer(prefix);
            server.Start();
            Console.WriteLine("Game server on " + prefix);
            Console.In.ReadToEnd();
            server.Stop();
        }
    }
}
