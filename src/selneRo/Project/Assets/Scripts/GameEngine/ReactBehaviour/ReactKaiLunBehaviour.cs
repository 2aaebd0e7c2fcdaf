/*
 * Decides whether the actor bound to this GameObject should attack its current enemy when that
 * enemy is a hero. ShouldAttackHero resolves the actor through this class's own cached lookup,
 * counts the target's allies within 7 units, reads its Q cooldown and compares current HP. It
 * returns false at the first check that fails. Unlike ReactAiXiBehaviour, it does not check
 * whether the enemy is alive. Unlike ReactAiXiBehaviour and ReactRuiCiBehaviour, its last rule
 * requires an HP lead instead of defaulting to true.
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
    public class ReactKaiLunBehaviour : ReactHeroBaseBehaviour
    {
        private DynamicCharactor m_actor;


        
     
        
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();


        

        public ReactKaiLunBehaviour()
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

            if (m_actor.CurrentEnemy == null || m_actor.CurrentEnemy.staticData.RoleType !=  CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO)
            {
                return false;
            }

            DynamicCharactor target = m_actor.CurrentEnemy;

            int myCurHp = 1;
            int myMaxHp = 1;
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out myCurHp);
            m_actor.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out myMaxHp);
            float myHpP = myCurHp / (float)myMaxHp;

            int target_CurHp = 1;
            int traget_MaxHp = 1;
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.HP, out target_CurHp);
            target.DynamicData.GetValue((int)xCharactorDefine.EActorDataType.MAX_HP, out traget_MaxHp);



            // Counts live allies of the target, not counting the target, within 7 units of it. The
            // list is not cleared first, so this relies on every earlier use clearing targeList
            // after reading it.
            int nBaojunCount = 0;
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (!actor.Alive.Value || actor.TeamID != target.TeamID || actor.InstanceID == target.InstanceID)
                    return false;

                float d = Vector3.Distance(actor.transform.position, target.transform.position);
                if (d <= 7)
                    return true;

                return false;
            }, this.targeList);
            nBaojunCount = this.targeList.Count;
            this.targeList.Clear();

            // True only if the enemy also matches as a live NPC-role actor within 10 units of this
            // actor.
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
                if (fJL <= 10f)
                {
                    bTaJiSkillTarget = true;
                }
            }
            this.targeList.Clear();


            // Stays 100 when the target has no learned Q skill, which keeps the fQ_CD < 3 test
            // below false.
            float fQ_CD = 100;

            IList<HeroSkillModel> skillList = target.GetSkillModelList();

            if (skillList.Count > 2 && skillList[2].level.Value > 0)//有q技能
            {
                fQ_CD = skillList[2].cdTime;
            }

            if (bTaJiSkillTarget)
            {
                //塔防技能木有cd，为了防止崔斯特不停追自己放技能，故以下条件优先判断
                return false;
            }

            // Gives up when facing instance 211 at 30% HP or less while that target's Q cooldown
            // is under 3.
            if (m_actor.CurrentEnemy.InstanceID == 211 && myHpP <= 0.3 && fQ_CD < 3)
            {
                return false;
            }

            // Attacks only with strictly more current HP and at most one nearby ally. For example,
            // 500 HP against 400 with one ally gives true, while equal HP or two allies gives
            // false.
            if (myCurHp > target_CurHp && nBaojunCount < 2)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Works like the base class lookup, but fills this class's own m_actor field.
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
