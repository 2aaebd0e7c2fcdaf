/*
 * Lists the keys that battle notices are raised and listened under; each alias shares an earlier
 * member's value, so both spellings reach the same listeners.
 */
using UnityEngine;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeEventDefine
    {
        public enum BNoticeEvent
        {
            BNE_BEGIN,
            BNE_TOWER_DEAD,
            BNE_KILL_HERO,
            BNE_COMBAT_IDLE,
            BNE_KILL_BOSS,
            /// <summary>
            /// The spellings the battle notice view listens under.
            /// </summary>
            BNE_BATTLE_BEGIN = BNE_BEGIN,
            BNE_KILL_TOWER = BNE_TOWER_DEAD,
            BNT_KILL_BOSS = BNE_KILL_BOSS,
        }
    }
}
