namespace selneRo.GameLogic.Others.Config
{
    public class ServerConfigDefine
    {
        /// <summary>
        /// Types 200 and 1000000 mark the start of ranges. The creator matches values strictly
        /// above them.
        /// </summary>
        public enum ConfigType
        {
            /// <summary>
            /// 砸蛋
            /// </summary>
            StoreLuckyRevertMoney = 10,
            /// <summary>
            /// 存储阵法铭文效果数据
            /// </summary>
            SpecialInscription = 11,

            /// <summary>
            /// 发布联盟军团花费
            /// </summary>
            PublishLeagueCorpsCost = 12,

            /// <summary>
            /// 重置联盟英雄天赋花费
            /// </summary>
            ResetLeagueHeroTalentCost = 13,

            /// <summary>
            /// 英雄装备槽推荐属性
            /// </summary>
            HeroGemRecommend = 200,

            /// <summary>
            /// 联盟英雄属性
            /// </summary>
            LeagueHeroTalent = 1000000
        }
    }
}
