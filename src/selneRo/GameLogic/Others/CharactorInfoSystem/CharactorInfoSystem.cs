/*
 * Declares two plain data holders for a character's history. CharBattleData carries one battle's
 * totals, hero, mode, result and equipment ids as public fields. UsedHeroData carries per-hero use
 * count, wins and rank behind properties that only this assembly can set.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
    /// <summary>
    /// 角色的战斗统计数据
    /// </summary>
    public class CharBattleData
    {
        public int KillHeroCount;
        public int HeroDeadCount;
        public int AssistCount;
        /// <summary>
        /// Damage dealt and taken are floats, while the other counters are ints.
        /// </summary>
        public float OutPutHurt;
        public float BearHurt;
        public int Money;
        public int DestroyTowerCount;
        public int KillSoliderCount;
        public int KillMonsterCount;
        public int UseHeroId;
        public int Time;
        public int GameMode;
        public int BattleResult;
        public int BattleSurverId;
        public int CombatId;
        /// <summary>
        /// Starts as an empty list, never null, so equipment ids can be added directly.
        /// </summary>
        public List<int> Equments = new List<int>();
        public int CombatCreateTime;

        public CharBattleData()
        {
        }
    }

    /// <summary>
    /// 角色已经使用过的英雄数据
    /// </summary>
    public class UsedHeroData
    {
        int m_iHeroId;
        int m_iUseTime;
        int m_iHeroWinTimes;
        int m_iSortRank;

        /// <summary>
        /// All four values are 0 until code in this assembly sets them.
        /// </summary>
        public UsedHeroData()
        {

        }

        #region [属性]
        /// <summary>
        /// Read publicly but written only through internal setters, typically when server data is
        /// applied.
        /// </summary>
        public int HeroID
        {
            get { return m_iHeroId; }
            internal set { m_iHeroId = value; }
        }
        /// <summary>
        /// 使用了几回
        /// </summary>
        public int HeroUseTime
        {
            get { return m_iUseTime; }
            internal set { m_iUseTime = value; }
        }
        /// <summary>
        /// 胜利了几回
        /// </summary>
        public int HeroWinTimes
        {
            get { return m_iHeroWinTimes; }
            internal set { m_iHeroWinTimes = value; }
        }
        /// <summary>
        /// 在当前英雄的排名
        /// </summary>
        public int SortRank
        {
            get { return m_iSortRank; }
            internal set { m_iSortRank = value; }
        }
        #endregion
    }
}
