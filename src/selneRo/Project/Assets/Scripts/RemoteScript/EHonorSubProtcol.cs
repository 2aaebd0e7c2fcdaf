/*
 * Sub-codes for honor and fighting-power rankings. Values are 1–3 and 6–8, then a separate block
 * at 50–52.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 荣誉排行的子协议码
     */
	enum EHonorSubProtcol
	{
        //更新荣誉排行信息
        HonorSubProtcol_UpdateHonorInfo = 1,
        //通知荣誉排行榜更新
        HonorSubProtcol_NotifyHonorRankUpdate = 2,
        //任你排行榜更新
        HonorSubProtcal_NotifyStrongestRandHonor = 3,
        //英雄战力排行榜
        RankSubProtcol_HeroFightRank = 6,
        //玩家战力排行榜
        RankSubProtcol_PlayerFightRank = 7,
        //装备背包排名
        PrepareBattle_EquipmentPank=8,
        //英雄荣誉排行榜
        HonorSubProtcol_GodKingRank = 50,
        /// <summary>
        /// GetKingRank (51) lies between GodKingRank (50) and LeagueRank (52), and the three form
        /// one contiguous block.
        /// </summary>
        HonorSubProtcol_GetKingRank=51,
        // 军团战荣誉排行榜
        HonorSubProtcol_LeagueRank = 52
	}
}
