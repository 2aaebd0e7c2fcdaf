// Stand-in for the game's server: a custom room (seats by team and server position).
using System.Collections.Generic;

namespace GameServer.State
{
    public class Room
    {
        /// <summary>The server seat codes of client positions 0..4 (RoomHelper).</summary>
        public static readonly int[] SeatCodes = { 1, 2, 4, 6, 5 };

        public int Id;
        public int HostId;
        public int Mode;
        public string Name;
        public string Password = string.Empty;
        /// <summary>Seats per team (1 and 2): seat code to char id.</summary>
        public Dictionary<int, Dictionary<int, int>> Seats = new Dictionary<int, Dictionary<int, int>>
        {
            { 1, new Dictionary<int, int>() },
            { 2, new Dictionary<int, int>() },
        };
        public HashSet<int> Ready = new HashSet<int>();

        /// <summary>Seats a team has for the room's mode (1 to 5 a side).</summary>
        public int SeatsPerTeam { get { return System.Math.Max(1, System.Math.Min(5, Mode)); } }

        public List<int> Members()
        {
            List<int> l = new List<int>();
            foreach (var t in Seats.Values) l.AddRange(t.Values);
            return l;
        }

        /// <summary>Finds the team and seat code of a member; false when not seated.</summary>
        public bool SeatOf(int charId, out int team, out int code)
        {
            foreach (var t in Seats)
            {
                foreach (var s in t.Value)
                {
                    if (s.Value == charId)
                    {
                        team = t.Key;
                        code = s.Key;
                        return true;
                    }
                }
            }
            team = 0;
            code = 0;
            return false;
        }

        /// <summary>Seats a member on the first free seat, team 1 first; false when full.</summary>
        public bool Seat(int charId, out int team, out int code)
        {
            foreach (int t in new[] { 1, 2 })
            {
                for (int i = 0; i < SeatsPerTeam; i++)
                {
                    if (!Seats[t].ContainsKey(SeatCodes[i]))
                    {
                        Seats[t][SeatCodes[i]] = charId;
                        team = t;
                        code = SeatCodes[i];
                        return true;
                    }
                }
            }
            team = 0;
            code = 0;
            return false;
        }
    }
}
