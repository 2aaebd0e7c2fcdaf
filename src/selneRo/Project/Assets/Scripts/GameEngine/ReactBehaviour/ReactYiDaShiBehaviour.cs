/*
 * Decides, for a behaviour tree, whether this hero should keep attacking the enemy hero it already
 * targets. ShouldAttackHero resolves the actor through _CheckAndInit, then gathers health values,
 * the count of the enemy's teammates near that enemy, whether a monster is within 10 units of this
 * hero, and the enemy's third-skill cooldown. One scratch list serves both actor searches and is
 * cleared around each. A nearby monster or a low-health match against one specific enemy vetoes
 * the attack; otherwise it is allowed only when this hero's current HP exceeds the enemy's and
 * fewer than two enemy teammates stand near it.
 */
using React;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// 伊达政宗Behaviour
    /// </summary>
    public class ReactYiDaShiBehaviour : ReactHeroBaseBehaviour
    {
        /// <summary>
        /// Own cached actor, separate from any field in the base class; it is filled by the
        /// _CheckAndInit below.
        /// </summary>
        DynamicCharactor m_actor;

        /// <summary>
        /// Scratch list reused by both filter searches in ShouldAttackHero; it is cleared before,
        /// between and after them so no search sees stale entries.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();

        /// <summary>
        /// Only the ID is read here; the actor itself is looked up later, on demand, by
        /// _CheckAndInit.
        /// </summary>
        void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(gameObject.name);
        }

        void OnDestroy()
        {
            m_actor = null;
        }

        /// <summary>
        /// 是否打英雄
        /// </summary>
        /// <returns></returns>
        public bool ShouldAttackHero()
        {
            // Without a resolved actor no decision can be made, so the answer is "do not attack".
            if (!_CheckAndInit())
            {
                return false;
            }

            // Decides only about an enemy hero that is already the current enemy; every other case
            // returns false.
            if (null== this.m_actor.CurrentEnemy || this.m_actor.CurrentEnemy.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.eHero)
            {
                return false;
            }

            //伊达的敌人
            DynamicCharactor HeroEnemy = this.m_actor.CurrentEnemy;

            //己方信息 生命百分比、当前技能
            int curHp = 1;
            // If GetValue leaves the out value at 0 for max HP, the division gives Infinity or
            // NaN, and the 0.3 test then fails.
            this.m_actor.DynamicData.GetValue(2101, out curHp);

            int maxHp = 1;
            this.m_actor.DynamicData.GetValue(2105, out maxHp);

            // Each GetValue writes its out value, so the initial 1s do not survive the calls.
            float mypercent = (float)curHp / (float)maxHp;

            //敌方信息 百分比 当前技能
            int heroCurHp = 1;
            HeroEnemy.DynamicData.GetValue(2101, out heroCurHp);

            int heroMaxHp = 1;
            HeroEnemy.DynamicData.GetValue(2105, out heroMaxHp);

            int heroMonster = 0;

            // Counts living units on the enemy hero's own team within 7 units of it, excluding
            // that hero.
            targeList.Clear();

            //计算英雄7米内友方单位数量
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor)=>{

                //是否成立
                if (actor.Alive.Value == false)
                {
                    return false;
                }

                if (actor.TeamID != HeroEnemy.TeamID)
                {
                    return false;
                }

                //不是本身
                if (actor.InstanceID == HeroEnemy.InstanceID)
                {
                    return false;
                }

                float distanc = Vector3.Distance(actor.transform.position, HeroEnemy.transform.position);

                if (distanc <= 7)
                {
                    return true;
                }

                return false;

            }, targeList);

            //英雄7米内友方单位数量
            heroMonster = targeList.Count;

            targeList.Clear();

            // Any living monster within 10 units of this hero, measured from this hero and not
            // from the enemy, sets the flag.
            bool findMonsterInpath = false;

            //查找野怪 判断是否在10米之内
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor)=>{

                //存活
                if (actor.Alive.Value == false)
                {
                    return false;
                }

                //类型识别
                if (actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.eMonster)
                {
                    return false;
                }

                if (actor.InstanceID == HeroEnemy.InstanceID)
                {
                    return false;
                }

                if (Vector3.Distance(this.m_actor.transform.position, actor.transform.position) > 10)
                {
                    return false;
                }

                return true;

            }, targeList);

            //距离判断
            if (targeList.Count > 0)
            {
                // The filter already kept only monsters within 10 units, so the first entry is
                // enough to decide.
                DynamicCharactor monster = targeList[0];
                float distanc = Vector3.Distance(this.m_actor.transform.position, monster.transform.position);

                if (distanc <= 10)
                {
                    findMonsterInpath = true;
                }
            }

            targeList.Clear();

            // 100 stands for "skill not ready to matter" when the enemy has no learned third skill
            // at index 2.
            float cdTime = 100;

            var skillModelList = HeroEnemy.GetSkillModelList();

            // Index 2 is read only when the enemy has at least three skills and that skill has a
            // level above zero.
            if (skillModelList.Count >2 && skillModelList[2].level.Value > 0)
            {
                cdTime = skillModelList[2].cdTime;
            }

            //目的地存在野怪
            if (findMonsterInpath)
            {
                // Checks run in order and the first match decides, so a nearby monster vetoes even
                // a winning health match.
                return false;
            }
            //己方血量低 防止孙尚香用三技能跑
            else if (this.m_actor.CurrentEnemy.InstanceID == 211 && mypercent <= 0.3 && cdTime < 3)
            {
                return false;
            }
            //以下场景下可以打英雄
            //1 英雄接近死亡
            else if (curHp > heroCurHp && heroMonster < 2)
            {
                // Raw HP values are compared, not percentages: 500 against 300 with one nearby
                // enemy teammate gives true, while two teammates give false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Caches the actor once found; a failed lookup logs a warning and is retried on the next
        /// call.
        /// </summary>
        bool _CheckAndInit()
        {
            if (null != this.m_actor)
            {
                return true;
            }

            this.m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(this.m_iActorID);

            if (null == this.m_actor)
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find actor {1}", this.GetType().Name, this.m_iActorID));
                return false;
            }

            return true;
        }
    }
}
