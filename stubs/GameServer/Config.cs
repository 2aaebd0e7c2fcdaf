// Stand-in for the game's server: the ports and switches, from the command line.
using System;

namespace GameServer
{
    public class Config
    {
        public int HttpPort = 7000;
        public int PublishPort = 7001;
        public int GamePort = 7002;
        public int CombatPort = 7003;
        /// <summary>Clients older than this get a forced update and may not play.</summary>
        public string MinVersion = "0.0.0";
        public string UpdateUrl { get { return "http://127.0.0.1:" + HttpPort + "/update"; } }
        /// <summary>When set, new accounts must enter an activation code.</summary>
        public bool ActivateNewAccounts;
        /// <summary>Seconds a one-player battle lasts before the clock ends it.</summary>
        public int BattleSeconds = 600;
        /// <summary>Print every command/sub pair each part answers at start.</summary>
        public bool ListHandled;

        public static Config Parse(string[] args)
        {
            Config c = new Config();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--http": c.HttpPort = int.Parse(v); i++; break;
                    case "--publish": c.PublishPort = int.Parse(v); i++; break;
                    case "--game": c.GamePort = int.Parse(v); i++; break;
                    case "--combat": c.CombatPort = int.Parse(v); i++; break;
                    case "--min-version": c.MinVersion = v; i++; break;
                    case "--battle-seconds": c.BattleSeconds = int.Parse(v); i++; break;
                    case "--activate-new": c.ActivateNewAccounts = true; break;
                    case "--list": c.ListHandled = true; break;
                    default:
                        throw new ArgumentException("unknown option " + a
                            + " (options: --http N --publish N --game N --combat N --min-version X.Y.Z --battle-seconds N --activate-new --list)");
                }
            }
            return c;
        }

        /// <summary>True when version (e.g. "1.0.0") is below MinVersion.</summary>
        public bool IsOutdated(string version)
        {
            Version have;
            Version need;
            if (!Version.TryParse(version ?? string.Empty, out have)) return true;
            if (!Version.TryParse(MinVersion, out need)) return false;
            return have < need;
        }
    }
}
