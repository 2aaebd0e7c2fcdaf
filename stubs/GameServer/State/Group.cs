// Stand-in for the game's server: a team formed in the hall to match together.
using System.Collections.Generic;

namespace GameServer.State
{
    public class Group
    {
        public const int MAX = 5;

        public int Id;
        public int LeaderId;
        public int CombatType;
        public List<int> Members = new List<int>();
        public HashSet<int> Ready = new HashSet<int>();
        /// <summary>Char ids invited and not yet answered.</summary>
        public HashSet<int> Invited = new HashSet<int>();
    }
}
