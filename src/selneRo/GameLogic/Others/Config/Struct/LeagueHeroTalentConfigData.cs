/*
 * Reads a league hero's active talent ids, a fixed three per record.
 */
using System.Collections.Generic;

namespace selneRo.GameLogic.Others.Config.Struct
{
    class LeagueHeroTalentConfigData : ServerConfigData
    {
        public const int  MAX_TALENT_COUNT = 3;
        // 天赋列表
        public List<int> activeTalentList = new List<int>();

        public LeagueHeroTalentConfigData()
        {
    
        }

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);
            // Cleared first so a re-read replaces the list. Then Read skips the row count, takes
            // the type and reads exactly three ids, throwing if fewer remain.
            activeTalentList.Clear();
            int length = config.ReadInt();

            type = config.ReadInt();

            for (int i = 0; i < MAX_TALENT_COUNT; ++i)
            {
                int talentId = config.ReadInt();
                activeTalentList.Add(talentId);
            }
        }
    }
}
