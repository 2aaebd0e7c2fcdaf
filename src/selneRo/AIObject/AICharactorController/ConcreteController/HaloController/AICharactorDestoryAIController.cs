/*
 * Checks for enemy summoned AI objects whenever at least 0.01 s has accumulated, looking in a
 * rectangle that runs from one unit ahead of this object to one unit behind it along its forward
 * direction. It calls Reset on every object found that is unfinished, has an owner, and whose
 * owner is on a different team from this object's owner. The list of found objects is reused and
 * cleared around each search.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{
    /// <summary>
    /// Pool type for AIDestoryAIController instances; Dispose(true) recycles into TPoolClass of the
    /// same type.
    /// </summary>
    class AIDestoryAIControllerPool : TPoolClass<AIDestoryAIController>
    {
    }

    /// <summary>
    /// 召唤物销毁敌方召唤物的
    /// </summary>
    internal class AIDestoryAIController : AbstructAICharactorController
    {
        protected float m_curLoopTime = 0.0f;
        private List<AICharactor> m_tempList = new List<AICharactor>();
        
        public AIDestoryAIController()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AIDestoryAIController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            m_curLoopTime = 0;
            InitAIParam(paramters);
        }

        public override int Update(float fElpaseTime)
        {
            if (base.Update(fElpaseTime) == 1)
            {
                return 1;
            }
            m_curLoopTime += fElpaseTime;
            // The search runs only after at least 0.01 s has accumulated since the last search.
            if (m_curLoopTime >= 0.01)
            {
                _OnCDTime();
                m_curLoopTime = 0;
            }

            return 0;
        }

        protected override void _OnSetContext(AICharactor context)
        {                  
            base._OnSetContext(context);          
        }

        protected override void _OnRemoveContext(AICharactor context)
        {        
            base._OnRemoveContext(context);
        }

        protected void _OnCDTime()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            m_tempList.Clear();            
            Vector3 forward = Context.transform.forward * 1f + Context.transform.position;
            Vector3 back = Context.transform.position - Context.transform.forward * 1f;

            // The forward and back points are the rectangle's endpoints in the xz plane; the found
            // objects are written into m_tempList.
            UseHeroSkillHelper.FindAICharactorInRect(forward.x ,forward.z , back.x ,back.z ,5.0f,1.0f, m_tempList);          
            
            _cmpeffect(m_tempList);

            m_tempList.Clear();
        }


        private void _cmpeffect(List<AICharactor> ailist)
        {
            for (int i = 0; i < ailist.Count; ++i)
            {
                if (ailist[i] == null)
                {
                    continue;
                }
                if (ailist[i].State == EAIObjectState.EAIOS_FINISHED)
                {
                    continue;
                }
                if (ailist[i].GetContext() == null)
                {
                    continue;
                }
                // Without an owner on this object, every entry is skipped and nothing is reset.
                if (Context.GetContext() == null)
                {
                    continue;
                }
                if (ailist[i].GetContext().TeamID == Context.GetContext().TeamID)
                {
                    continue;
                }
                // Reset is called only on enemy-team objects that are not finished.
                ailist[i].Reset();
            }
        }

    }
}
