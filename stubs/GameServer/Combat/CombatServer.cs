// Stand-in for the game's server: the combat server, main command 50.
using GameServer.Net;

namespace GameServer.Combat
{
    public partial class CombatServer : TcpService
    {
        private readonly Config mCfg;
        public static CombatServer Instance;

        public CombatServer(Config cfg)
            : base("combat", cfg.CombatPort)
        {
            mCfg = cfg;
            Instance = this;
        }
    }
}
