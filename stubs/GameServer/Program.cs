// Stand-in for the game's server (not the real server): the console program. Options:
// --port N (default 1597), --version N (required client version, default 17), --max-players N,
// --notice TEXT, --match-seconds N (default 180), --model N (every player's tank class, 0 to 5;
// default: at random). It stops on "quit" or at the end of its standard input.
using System;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var server = new Server();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        server.Port = int.Parse(args[i + 1]);
                        break;
                    case "--version":
                        server.RequiredVersion = int.Parse(args[i + 1]);
                        break;
                    case "--max-players":
                        server.MaxPlayers = int.Parse(args[i + 1]);
                        break;
                    case "--match-seconds":
                        server.MatchSeconds = int.Parse(args[i + 1]);
                        break;
                    case "--model":
                        server.Model = int.Parse(args[i + 1]);
                        break;
                    case "--notice":
                        server.Notice = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            server.Stop();
            Console.WriteLine("stopped");
            return 0;
        }
    }
}
