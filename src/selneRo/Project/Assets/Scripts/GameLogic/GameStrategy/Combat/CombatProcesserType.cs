/*
 * Damage-processing types: a predicate and a notifier over damage info, a fog-wall position
 * correction, and the ordered processer kinds.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat
{
    //伤害计算管理器
    public delegate bool DamagerProcesser(DamageInfo info);

    public enum CombatProcesserType
    {
        CombatADProcesser,
        CombatAPProcesser,
        CombatTotalProcesser,
        CombatFinalProcesser,
        /// <summary>
        /// CombatProcesserMax is 4, the count of processers above it. INVALID shares that value, so
        /// it can never equal a real processer.
        /// </summary>
        CombatProcesserMax,
        /// <summary>
        /// The first value past the processers.
        /// </summary>
        INVALID = CombatProcesserMax,
    }

    public delegate Vector3 GetPosNotInFogWall(Vector3 pos);

    public delegate void NotifyDamageProcesser(DamageInfo info);
}
