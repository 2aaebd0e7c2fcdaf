// Stand-in for the game's server: starts the HTTP gate, the publish, game and combat servers on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Threading;
using GameServer.State;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Config cfg;
            try
            {
                cfg = Config.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            World.Instance = new World(cfg);
            World.Instance.Seed();

            new Http.HttpGate(cfg).Start();
            Net.TcpService[] services =
            {
                new Publish.PublishServer(cfg),
                new Game.GameServer(cfg),
                new Combat.CombatServer(cfg),
            };
            foreach (Net.TcpService s in services)
            {
                s.Start();
                List<string> handled = new List<string>(s.Handled());
                Log.Line(s.Name, handled.Count + " requests answered" + (cfg.ListHandled ? ":" : " (--list shows them)"));
                if (cfg.ListHandled)
                {
                    foreach (string h in handled)
                    {
                        Log.Line(s.Name, "  " + h);
                    }
                }
            }
            Log.Line("server", "seed accounts: test, buddy, carol (guests with characters), alice (password alice123), locked (activation code needed)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
