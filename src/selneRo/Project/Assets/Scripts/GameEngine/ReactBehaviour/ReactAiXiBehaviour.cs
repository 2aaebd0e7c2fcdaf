/*
 * Decides whether the actor whose id comes from the GameObject name should keep attacking its
 * current enemy hero. ShouldAttackHero first resolves the actor through _CheckAndInit. It then
 * collects the target's nearby allies, its learned skill cooldowns and two distances, and returns
 * false at the first check that fails, in a fixed order. This class keeps its own cached m_actor,
 * separate from the base class's private one, so the base Context property does its own lookup.
 * targeList is a scratch list that is reused and cleared after each read.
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
    public class ReactAiXiBehaviour : ReactHeroBaseBehaviour
    {
        private DynamicCharactor m_actor;        
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();        
        public ReactAiXiBehaviour()
        {
        }
        private void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(this.gameObject.name);
        }

        private void Start()
        {

        }
        private void OnDestroy()
        {
            m_actor = null;
        }
        /// <summary>
        /// Replaces the id derived in Awake. It only affects lookups made while m_actor is still
        /// null, because _CheckAndInit returns the cached actor once it has been found.
        /// </summary>
        public void SetActorId(int id)
        {
            m_iActorID = id;
        }
        
        public bool ShouldAttackHero()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            if (m_actor.CurrentEnemy == null || 
                m_actor.CurrentEnemy.staticData.RoleType !=  CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO
                || !m_actor.CurrentEnemy.Alive.Value)
            {
                return false;
            }

            DynamicCharactor target = m_actor.CurrentEnemy;

            int myCurHp = 1;
            int myMaxHp = 1;
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out myCurHp);
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out myMaxHp);
            // The ratio is current HP over max HP; for example, 300 of 1000 gives 0.3, which meets
            // the low-health test below. A MAX_HP of 0 gives infinity or NaN, and that test then
            // fails.
            float myHpP = myCurHp / (float)myMaxHp;

            int target_CurHp = 1;
            int traget_MaxHp = 1;
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out target_CurHp);
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out traget_MaxHp);


            DevDebug.Log("ShouldAttackHero ");

            // Counts live actors on the target's team, not counting the target, that stand within
            // 5 units of the target. For example, four such allies give a count of 4, and the
            // method then returns false.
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

            // Set only when the current enemy itself also matches as a live NPC-role actor and is
            // within 10 units of this actor. It is checked before every other rule.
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

            float fJL0 = Vector3.Distance(m_actor.transform.position, target.transform.position);

            IList<HeroSkillModel> skillList = target.GetSkillModelList();
            // A skill that is missing or at level 0 keeps the value 100, so it is treated as not
            // ready in the checks below.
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

            // Within 5 units, the actor backs off only when both target skills report a positive
            // cooldown. For example, E at 2 and Q at 0 lets the method continue.
            if (fJL0 < 5 && fE_CD > 0 && fQ_CD > 0)
            {
                return false;
            }

            // Gives up against the actor with instance 211 when this actor is at or below 30% HP
            // and that target's Q cooldown is under 3.
            if (m_actor.CurrentEnemy.InstanceID == 211 && myHpP <= 0.3 && fQ_CD < 3)
            {
                return false;
            }
                        
            return true;
        }
        
        
        
         
        
        /// <summary>
        /// Looks up m_actor once by m_iActorID and caches it. On failure it logs a warning and
        /// returns false, and the lookup is tried again on the next call.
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
