/*
 * Maps a server config type number to a new ServerConfigData subclass, or returns null when no
 * rule matches.
 */
using selneRo.GameLogic.Others.Config.Struct;

namespace selneRo.GameLogic.Others.Config
{
    public class ServerConfigDataCreator
    {
        public static ServerConfigData CreateData(int type)
        {
            if (type == (int)ServerConfigDefine.ConfigType.StoreLuckyRevertMoney)
            {
                return new StoreLuckyRevertMoneyConfigData();
            }
            else if (type == (int)ServerConfigDefine.ConfigType.SpecialInscription)
            {
                return new SpcialInscriptionData();
            }
            else if (type == (int)ServerConfigDefine.ConfigType.PublishLeagueCorpsCost)
            {
                return new PublishLeagueCorpsCostConfigData();
            }
            else if (type == (int)ServerConfigDefine.ConfigType.ResetLeagueHeroTalentCost)
            {
                return new ResetLeagueHeroTalentCostConfigData();
            }
            else if (type > (int)ServerConfigDefine.ConfigType.HeroGemRecommend &&
                     type < 600)
            {
                // The bounds are strict, so only 201 to 599 match. Example: 250 gives
                // GemRecommendConfigData, while 200 and 600 fall through.
                return new GemRecommendConfigData();
            }
            else if (type > (int)ServerConfigDefine.ConfigType.LeagueHeroTalent)
            {
                // Only numbers above 1000000 reach here, so 1000000 itself gives null.
                return new LeagueHeroTalentConfigData();
            }
            return null;
        }
    }
}
