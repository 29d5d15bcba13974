// Stand-in for the game's servers (login, game, chat and battle in one process): listens on 127.0.0.1
// and answers each request in the client's framing (see Packet.cs). `dotnet run --project stubs/GameServer [-- PORT [LEVEL [GOLD]]]`;
// the default port is the client's default login port; PORT 0 takes a free one; LEVEL is the level a new account starts at (1; the
// operators' grant, for trying the modes that open at a level), GOLD its gold (1,000; for what costs more, as a guild). The first
// output line names the address.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 17100;

        public static int Main(string[] args)
        {
            int port = DEFAULT_PORT;
            if (args.Length > 0 && !int.TryParse(args[0], out port) || args.Length > 1 && !int.TryParse(args[1], out Answers.NewLevel)
                || args.Length > 2 && !int.TryParse(args[2], out Answers.NewGold))
            { Console.Error.WriteLine("usage: GameServer [PORT [LEVEL [GOLD]]]"); return 2; }
            using (Server server = new Server(port))
            {
                Console.WriteLine("GameServer (stand-in for the login, game, chat and battle servers) listening on 127.0.0.1:" + server.Port);
                Console.Out.Flush();
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
