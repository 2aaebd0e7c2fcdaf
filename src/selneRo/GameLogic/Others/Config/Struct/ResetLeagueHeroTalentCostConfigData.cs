/*
 * Reads the currency type and amount of this reset cost from the flat field list.
 */
using static selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.GameLogic.Others.Config.Struct
{
    public class ResetLeagueHeroTalentCostConfigData : ServerConfigData
    {
        // 花费类型
        public USERDATETYPE costType;

        // 花费数量
        public int costNum;

        public ResetLeagueHeroTalentCostConfigData()
        {
    
        }

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);

            // Skips the leading row count, then reads type, cost type and amount in that order.
            int length = config.ReadInt();
            type = config.ReadInt();
            costType = (USERDATETYPE)config.ReadInt();

            costNum = config.ReadInt();
        }
    }
}
