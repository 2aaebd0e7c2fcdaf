/*
 * Sub-codes for rank lists, rewards and challenge search, numbered 1 to 10 with 2 unused.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 排行榜的子协议码
     */
	enum ERankSubProtcol
	{
        //请求排行榜列表
        RANK_SUB_GETRANKLIST = 1,
        //请求可挑战列表
        RANK_SUB_CANCHALENGELIST = 3,
        RANK_SUB_GETMYRANK=4,
        //发送宝物奖励
        RANK_SUB_GETRANKREWARD = 5,
        //发送宝物领取状态
        RANK_SUB_GETRANKREWARDSTATUS = 6,
        /// <summary>
        /// Codes 7 and 8 fill the gap between reward status (6) and search cost (9).
        /// </summary>
        RANK_SUB_GETMYXDL = 7,
        RANK_SUB_CANCHALENGELOG = 8,

        //挑战搜索所需要的消耗
        RANK_SUB_CHALLENGESEARCHE_COST = 9,

        //搜索对手
        RANK_SUB_CHALLENGESEARCHE_LIST=10
	}
}
