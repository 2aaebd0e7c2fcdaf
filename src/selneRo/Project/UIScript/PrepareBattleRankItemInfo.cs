/*
 * One ranking entry: position, win count and six bag item slots.
 */
namespace selneRo.Project.UIScript
{
    public class PrepareBattleRankItemInfo
    {
        public int Rank;
        public int WinCount;
        /// <summary>
        /// Fixed at six slots, holding zero until they are assigned.
        /// </summary>
        public int[] BagItems = new int[6];
    }
}
