/*
 * Numeric sub-codes for activity, sign-in, raffle, operator-event, task and recruit-task messages.
 * Every value is explicit, and declaration order differs from numeric order (13 sits between 7 and
 * 8). Reordering lines is harmless, but a new member must take an unused number; 1, 2, 9 and 16
 * are free below 27.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 活动的子协议码
     */
	enum EActivitySubProtcal
	{
        // 请求每日礼包通知
        ACTIVITY_SUB_DAILYREWARD_NOTIFY = 3,
        // 领取每日礼包
        ACTIVITY_SUB_DAILYREWARD_GOT = 4,
        // 请求礼包状态
        ACTIVITY_SUB_PACKAGE_STATE = 5,
        // 领取每日签到礼包协议
        ACTIVITY_SUB_DAILYAWARD_GET = 6,
        // 领取累计签到礼包协议
        ACTIVITY_SUB_ACCUMULATEAWARD_GET = 7,
        //领取月累计签到礼包
        ACTIVITY_SUB_ACCUMULATEAWARD_MONTH_GET = 13,
        // 领取激活码领取协议
        ACTIVITY_SUB_ACTIVATIONAWARD_GET = 8,
        // 请求免费抽宝免费时间
        ACTIVITY_SUB_TREASURE_FREE_TIME = 10,
        // 请求免费抽宝
        ACTIVITY_SUB_TREASUR_RAFFLE = 11,
        // 充值送礼
        ACTIVITY_SUB_CHARGE_AWARD = 12,
        //运营活动协议
        //查询运营活动状态
        ACTIVITY_SUB_OPERATOR_STATE=14,
        //领取运营活动礼包
        ACTIVITY_SUB_GET_OPERATOR_AWARD=15,
        //领取皇帝皮肤
        ACTIVITY_SUB_GET_KING_SKIN=17,

        //请求活动配置信息
        ACTIVITY_SUB_REQUEST_CONFIG=18,
        //通知活动配置信息改变
        ACTIVITY_SUB_NOTIFY_CONFIG_CHANGE=19,

        //请求打开网址
        ACTIVITY_SUB_OPEN_URL=20,

        //任务系统接口
        //请求任务配置表
        TASK_SUB_REQUEST_CONFIG=21,
        //请求领取奖励
        TASK_SUB_REQUEST_AWARD=22,

        //招募任务请求配置信息
        RECRUIT_TASK_SUB_REQUEST_CONFIG = 23,
        //招募任务请求任务状态
        RECRUIT_TASK_SUB_REQUEST_STATE = 24,
        //招募任务请求任务奖励
        RECRUIT_TASK_SUB_REQUEST_AWARD = 25,

        /// <summary>
        /// TASK_GET_AWARD (26) is a separate code from TASK_SUB_REQUEST_AWARD (22); giving both one
        /// value would make the two names aliases of a single code.
        /// </summary>
        TASK_GET_AWARD=26,

        //请求领取周奖励
        TASK_SUB_REQUEST_WEEK_AWARD=27,
	}
}
