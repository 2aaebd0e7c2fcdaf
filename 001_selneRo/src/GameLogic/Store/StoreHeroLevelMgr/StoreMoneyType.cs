using Data;
using xGame.UI.UILogic;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.BattleContent;
using selneRo.GameLogic.UILogic.GameSceneLogic;
using xGame.SendProtocol;
using xGame.Timer;
using xGame.UI;
using Common.ExceptionCollect;

#if TOOL_BUILD

namespace selneRo.GameLogic.Store.StoreHeroLevelMgr
{
    public enum StoreMoneyType
    {
        /// <summary>
        /// 商店货币类型 货币
        /// </summary>
        StoreMoney_Money=1,
        /// <summary>
        /// 商店货币类型 英雄之石
        /// </summary>
        StoreMoney_HeroStone,
    }

}
#endif
