/*
 * Puts a catch abnormal on each target, pulling it toward either the raiser or one of the raiser's
 * summoned AI characters. For up to MaxCounter targets it builds AddAbnormalArgs with speed, max
 * time and the catcher's id and destination, then sends them to AbnormalManager. GetAIObjiectInfo
 * finds the summoned catcher and reuses m_tempList for each target.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using static selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class CatchHeroInsEffectCmd : AutoSkillEffectInvokerCmd<CatchHeroInsEffectCmd>
    {

        private enum TargetType
        {
            RaiserType = 1, //自己
            AIObjectType = 2,  //召唤物
        }

        /// <summary>
        /// Scratch list for GetAIObjiectInfo, cleared before each search.
        /// </summary>
        List<AICharactor> m_tempList = new List<AICharactor>();

        public CatchHeroInsEffectCmd()
        {

        }

        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;

        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // A null raiser throws, but an empty target list only returns false and skips the base
            // completion.
            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            int targetCount = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < targetCount; i++)
            {
                AddAbnormalArgs info = TEventArgs<AddAbnormalArgs>.AutoCreate();

                //设置怪物的抓取类型
                info.instEffect = EInstEffectType.ENUM_INSTEFFECT_CATCH;

                // Defaults: the raiser catches, and the destination is 2 units in front of it;
                // parameter 2 may replace these.
                info.AttackID = param.raiser.InstanceID;
                info.targetLoc = param.raiser.transform.position + param.raiser.transform.forward * 2.0f;

                info.Speed   =  data.GetParam(0);
                info.fMaxTime = data.GetParam(1);
                // Parameter 2 picks the catcher: 1 is the raiser and 2 is a summoned AI of class
                // parameter 3. Other values, or no such AI, keep the raiser defaults.
                TargetType m_Type = (TargetType)data.GetParam(2);  
                if (m_Type == TargetType.RaiserType)
                {
                    info.AttackID = param.raiser.InstanceID;
                    info.targetLoc = param.raiser.transform.position + param.raiser.transform.forward * 2.0f;
                }
                else if (m_Type == TargetType.AIObjectType)
                {
                    AICharactor AIobjiect = GetAIObjiectInfo(data, param);
                    if (AIobjiect != null)
                    {
                        info.AttackID = AIobjiect.InstanceID;
                        // With an AI catcher, the destination is the AI's own position rather than
                        // a point in front of it.
                        info.targetLoc = AIobjiect.transform.position;
                    }
                 }
                info.Abnormal = AbnormalType.ABL_CATCH;
                info.skillparam = param;

                TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], info);
            }
            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Returns the first AI whose class is parameter 3 and whose context has the raiser's
        /// instance id, or null when none matches. It scans all AI characters again for each
        /// target.
        /// </summary>
        private AICharactor GetAIObjiectInfo(SkillEffectData data, SkillParam param)
        {
            int AIroleid = data.GetParam(3);

            m_tempList.Clear();
            AICharactorManger.GetInstance().GetActorByFilterFun((AICharactor charactor) =>
            {
                if (charactor.staticData.UniqueAIObjClass != AIroleid)
                {
                    return false;
                }
                if (null == charactor.GetContext())
                {
                    return false;
                }

                if (charactor.GetContext().InstanceID != param.raiser.InstanceID)
                {
                    return false;
                }
                return true;
            }, m_tempList);

            if (m_tempList.Count <= 0)
            {
                return null;
            }
            return m_tempList[0];
        }
    }
}
