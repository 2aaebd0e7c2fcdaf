// Stand-in for the game's server: a corps (guild) and its members.
using System.Collections.Generic;

namespace GameServer.State
{
    public class Corps
    {
        /// <summary>Posts as the client's CorpsDefine.MemberStatus numbers them.</summary>
        public const int MEMBER = 0, VICE = 1, LEADER = 2;
        public const int MAX_VICE = 2;

        public int Id;
        public string Name;
        public string Notice = string.Empty;
        public int Icon;
        public int LeaderId;
        public int CreateTime;
        public int Score;
        public int Level = 1;
        /// <summary>0 anyone may join, 1 the leaders confirm.</summary>
        public int Type;
        public int MinHonor;
        /// <summary>Char id to the time they joined.</summary>
        public Dictionary<int, int> Joined = new Dictionary<int, int>();
        /// <summary>Member char id to post (2 leader, 1 vice leader, 0 member).</summary>
        public Dictionary<int, int> Members = new Dictionary<int, int>();
        /// <summary>Char ids that asked to join.</summary>
        public List<int> Applies = new List<int>();
        /// <summary>Invited char id to the inviter's name.</summary>
        public Dictionary<int, string> Invites = new Dictionary<int, string>();
        public int MaxMembers = 30;
    }
}
