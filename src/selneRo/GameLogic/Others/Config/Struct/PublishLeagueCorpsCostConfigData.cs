/*
 * Reads the currency type and amount for this cost record from the flat field list.
 */
using static selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.GameLogic.Others.Config.Struct
{
    public class PublishLeagueCorpsCostConfigData : ServerConfigData
    {
        public PublishLeagueCorpsCostConfigData()
        {

        }

        public USERDATETYPE costType
        {
            get;
            private set;
        }

        public int costCount
        {
            get;
            private set;
        }

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);

            // The row count is read and dropped, then type, cost type (cast unchecked) and amount
            // follow. Example: list 1, 12, 3, 50.
            int length = config.ReadInt();
            type = config.ReadInt();
            costType = (USERDATETYPE)config.ReadInt();
            costCount = config.ReadInt();
        }
    }
}
