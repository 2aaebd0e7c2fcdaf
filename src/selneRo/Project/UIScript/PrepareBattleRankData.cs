/*
 * Groups ranking entries under one hero ID, starting with an empty list.
 */
using System.Collections.Generic;

namespace selneRo.Project.UIScript
{
    public class PrepareBattleRankData
    {
        public int HeroId;
        public List<PrepareBattleRankItemInfo> PrepareBattleRankItemInfos = new List<PrepareBattleRankItemInfo>();
    }
}
