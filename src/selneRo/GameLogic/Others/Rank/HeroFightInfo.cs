/*
 * Holds one ranking row for a character: identity, icon and frame, server and country, fight
 * value, KDA, rank and win count, each settable only from within its assembly.
 */
namespace selneRo.GameLogic.Others.Rank
{
    public class HeroFightInfo
    {
        public int charIconID { get; internal set; }

        public int charFrameID { get; internal set; }

        public int charID { get; internal set; }

        public string charName { get; internal set; }

        public int countryID { get; internal set; }

        public int fight { get; internal set; }

        public float KDA { get; internal set; }

        public int rank { get; internal set; }

        public int serverID { get; internal set; }

        public int winCount { get; internal set; }
    }
}
