/*
 * A game state for the battle view: entering initializes the battle shop's can-not-buy item
 * manager, and exiting disposes it, both reached through the same TSingleton lookup.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using PlayerUIManager;
using selneRo.GameLogic.Store.BattleShop;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 玩家选择英雄界面
    /// </summary>
    public class BattleView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.BATTLE_VIEW; }
        }

        public override void OnEnter(GameState lastState)
        {
            //此界面只有在选择英雄阶段进来
            TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().Init();
        }

        public override void OnExit(GameState nextState)
        {
            // Dispose goes to the instance returned by GetInstance, the same call OnEnter used for
            // Init.
            TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().Dispose();
        }
    }
}
