/*
 * Decides whether the actor bound to this GameObject should keep attacking its current enemy hero.
 * It uses the same rules and thresholds as ReactAiXiBehaviour, except that the enemy's alive state
 * is not checked. ShouldAttackHero resolves the actor through its own cached lookup, then measures
 * the target's nearby allies, distances, and E and Q cooldowns. It returns false at the first rule
 * that fails and true otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameUtility;
using xGameData.Charactor;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Runtime;
using selneRo.Project.Assets.Scripts.Utility;


namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    public class ReactRuiCiBehaviour : ReactHeroBaseBehaviour
    {
        private DynamicCharactor m_actor;
        
     
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        

        public ReactRuiCiBehaviour()
        {
        }

        void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(this.gameObject.name);
        }
        
       

        void Start()
        {
        }
 

        void OnDestroy()
        {
            m_actor = null;
        }
        

      

        public bool ShouldAttackHero()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            // Only hero enemies pass. Unlike ReactAiXiBehaviour, a dead enemy hero is not rejected
            // here.
            if (m_actor.CurrentEnemy == null || m_actor.CurrentEnemy.staticData.RoleType !=  CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO)
            {
                return false;
            }

            DynamicCharactor target = m_actor.CurrentEnemy;

            int myCurHp = 1;
            int myMaxHp = 1;
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out myCurHp);
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out myMaxHp);
            // Ratio of current to max HP; for example, 250 of 1000 gives 0.25. The target's HP
            // values are read the same way.
            float myHpP = myCurHp / (float)myMaxHp;

            int target_CurHp = 1;
            int traget_MaxHp = 1;
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out target_CurHp);
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out traget_MaxHp);



            // Counts live allies of the target within 5 units of it, not counting the target. More
            // than 3 makes the method return false.
            int nBaojunCount = 0;
            this.targeList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (!actor.Alive.Value || actor.TeamID != target.TeamID || actor.InstanceID == target.InstanceID)
                    return false;

                float d = Vector3.Distance(actor.transform.position, target.transform.position);
                if (d <= 5)
                    return true;

                return false;
            }, this.targeList);
            nBaojunCount = this.targeList.Count;
            this.targeList.Clear();

            // Set when the enemy itself also matches as a live NPC-role actor and lies within 10
            // units of this actor.
            bool bTaJiSkillTarget = false;
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (actor.Alive.Value && actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTOR_NPC
                    && actor.InstanceID == target.InstanceID)
                    return true;
                return false;
            }, this.targeList);

            if (this.targeList.Count > 0)
            {
                DynamicCharactor targetData = this.targeList[0];
                float fJL = Vector3.Distance(m_actor.transform.position, targetData.transform.position);
                if (fJL <= 10)
                {
                    bTaJiSkillTarget = true;
                }
            }
            this.targeList.Clear();

            // Centre distance to the enemy; when it is under 5, it combines with the cooldown rule
            // below.
            float fJL0 = Vector3.Distance(m_actor.transform.position, target.transform.position);

            IList<HeroSkillModel> skillList = target.GetSkillModelList();
            // Skills at index 1 and 2 are read as E and Q. A skill that is absent or at level 0
            // keeps 100, so it always counts as on cooldown.
            float fE_CD = 100;
            if (skillList.Count > 1 && skillList[1].level.Value > 0)//有e技能
            {
                fE_CD = skillList[1].cdTime;
            }

            float fQ_CD = 100;
            if (skillList.Count > 2 && skillList[2].level.Value > 0)//有q技能
            {
                fQ_CD = skillList[2].cdTime;
            }



            if (bTaJiSkillTarget)
            {
                //塔防技能木有cd，为了防止崔斯特不停追自己放技能，故以下条件优先判断
                return false;
            }

            if (nBaojunCount > 3)
            {
                return false;
            }

            // For example, at 4 units with an E cooldown of 3 and a Q cooldown of 1, this returns
            // false. If either cooldown is 0, the check passes.
            if (fJL0 < 5 && fE_CD > 0 && fQ_CD > 0)
            {
                return false;
            }

            // At or below 30% HP against instance 211, with that target's Q cooldown under 3, the
            // actor holds off.
            if (m_actor.CurrentEnemy.InstanceID == 211 && myHpP <= 0.3 && fQ_CD < 3)
            {
                return false;
            }
                        
            return true;
        }


        /// <summary>
        /// Caches the actor found by m_iActorID. A missing actor logs a warning and returns false,
        /// and the next call tries again.
        /// </summary>
        private bool _CheckAndInit()
        {
            if (m_actor != null)
            {
                return true;
            }

            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(m_iActorID);
            if (m_actor == null)
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find actor {1}",
                                                  this.GetType().Name,
                                                  m_iActorID));
                return false;
            }
            
            return true;
        }

    }
}
