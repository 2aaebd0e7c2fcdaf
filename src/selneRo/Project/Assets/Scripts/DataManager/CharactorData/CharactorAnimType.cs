/*
 * Animation kinds numbered implicitly from 0 in the order shown, with a second set of spellings
 * that reuse each value rather than adding new ones.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    //动画类型 不能随便修改位置
    public enum CharactorAnimType
    {
        /// <summary>
        /// AnimStand is 0, so a default value reads as the standing animation.
        /// </summary>
        AnimStand,
        AnimWalk,
        AnimReWalk,
        AnimRun,
        AnimReRun,
        AnimBattleStand,
        AnimBattleWalk,
        AnimBattleReWalk,
        AnimBattleRun,
        AnimBattleReRun,
        AnimHit,
        AnimBattleHit,
        AnimKnockDown,
        AnimKnockBack,
        AnimKnockFloat,
        AnimDeath,
        AnimDisplay,
        AnimWin,
        AnimLost,
        /// <summary>
        /// AnimMax is 19, one past AnimLost, so it counts the kinds above it; any new kind must go
        /// above it or the count is wrong.
        /// </summary>
        AnimMax,
        /// <summary>
        /// The spellings the animation data uses; TYPE_NUM is the count.
        /// </summary>
        STAND = AnimStand,
        /// <summary>
        /// These aliases add no new values, so TYPE_NUM stays equal to AnimMax.
        /// </summary>
        WALK = AnimWalk,
        REWALK = AnimReWalk,
        RUN = AnimRun,
        RERUN = AnimReRun,
        BATTLESTAND = AnimBattleStand,
        BATTLEWALK = AnimBattleWalk,
        BATTLEREWALK = AnimBattleReWalk,
        BATTLERUN = AnimBattleRun,
        BATTLERERUN = AnimBattleReRun,
        HIT = AnimHit,
        BATTLEHIT = AnimBattleHit,
        KNOCKDOWN = AnimKnockDown,
        KNOCKBACK = AnimKnockBack,
        KNOCKFLOAT = AnimKnockFloat,
        DIE = AnimDeath,
        DISPLAY = AnimDisplay,
        WIN = AnimWin,
        DEFEAT = AnimLost,
        TYPE_NUM = AnimMax,
    }
}
