/*
 * Ends the life of a summoned AI object when its remaining life runs out, when it has moved its
 * configured maximum distance, when its collision count reaches the limit, or when its target
 * count falls to zero, and fires its looping skill effects at a fixed interval. OnAddToSecne
 * subscribes to the context's collision and target counters and switches the state to running.
 * Update advances the loop timer and checks the limits each frame. _EndLife runs at most once per
 * life: it sets the state to finished, hands the skill source and instance ID to the context, and
 * resets the context. Dispose unsubscribes and can return the instance to its pool.
 */
using UnityEngine;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
namespace selneRo.AIObject.AICharactorController.ConcreteController.LifeController
{
    class AICharactorLifeController : AbstructAICharactorController ,IClear
    {

        /// <summary>
        /// Seconds since the last loop action fired. It is only reset when loop effects actually
        /// fire.
        /// </summary>
        private float m_CurLoopTime = 0.0f;
        /// <summary>
        /// Starts as finished, so Update does nothing until OnAddToSecne succeeds.
        /// </summary>
        protected AICharactorControllerDefine.UpdateState m_state = AICharactorControllerDefine.UpdateState.Update_Finished;

       

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            // Without a context nothing is subscribed and the state stays finished.
            if (null == Context)
                return;
            InitAIParam(paramters);
            Context.CollidCount.AddListener(_OnCollisionCountChanged);
            Context.TargetCount.AddListener(_OntargetCountChanged);
            m_CurLoopTime = 0.0f;

            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
        }

        public override void Dispose(bool bShouldRecycle)
        {
            if (null != Context)
            {
                Context.CollidCount.RemoveListener(_OnCollisionCountChanged);
                Context.TargetCount.RemoveListener(_OntargetCountChanged);
            }
            m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            // Passes false so the base call is not asked to recycle. Pooling is done below with
            // the concrete type.
            base.Dispose(false);
            if(bShouldRecycle)
            {
                TPoolClass<AICharactorLifeController>.Recycle(this);
            }
        }

        public void Clear()
        {
           
        }

        public override int Update(float fElpaseTime)
        {
            // Any result from the base update other than running ends this object's life at once.
            if (base.Update(fElpaseTime) != (int)AICharactorControllerDefine.UpdateState.Update_Running)
            {
                _EndLife();
                return (int)m_state;
            }

            // Covers a life already ended this frame by a count listener.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
                return (int)m_state;

            m_CurLoopTime += fElpaseTime;
            // Example: with LifeLoopTime 0.5 and 0.2 s frames, the timer reads 0.6 on the third
            // frame and the effects fire. The timer then drops to 0, so the extra 0.1 is lost.
            if(m_CurLoopTime >= Context.LifeLoopTime)
            {
                _LoopLifeAction();
            }

            // RemainLifeTime is only read here. This controller never decreases it.
            if (Context.RemainLifeTime <= 0.0f)
            {
                _EndLife();
                return (int)m_state;
            }
            if(Context.MoveDistance >= Context.staticData.MaxDistance)
            {
                _EndLife();
                return (int)m_state;
            }

            return (int)m_state;
        }

        protected void _EndLife()
        {
           
            if (null == Context)
                return;
            // Guards against ending twice, for example when a listener and Update both trigger in
            // the same frame.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
                return;
            m_state = AICharactorControllerDefine.UpdateState.Update_Finished;

            if (null != m_param && null != m_param.skillParam)
            {
                // Gives the skill source type and instance ID to the context before Reset.
                Context.SetSkillParamSkillID(m_param.skillParam.SkillSourceType, m_param.skillParam.SkillIntanceID);
            }
                Context.Reset();
        }

        protected void _LoopLifeAction()
        {
            if (null == Context)
                return ;
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
                return ;
            // With no loop effects the timer is not reset, so once it passes LifeLoopTime this
            // method is entered every frame and returns here.
            if (Context.staticData.LoopSkillEffects.Count <= 0)
                return;
            m_CurLoopTime = 0.0f; 

            if(Context.staticData.LoopSkillEffects.Count > 0)
            {
                // A single SkillParam is shared by every loop effect. Its raiser and its only
                // target are the owner returned by GetContext(), and both locations are the
                // summon's current position.
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = Context.GetContext();
                param.loc = Context.transform.position;
                param.Targetloc = Context.transform.position;

                if (m_param != null && m_param.skillParam != null)
                {
                    param.SkillSourceType = m_param.skillParam.SkillSourceType;
                    param.SkillIntanceID = m_param.skillParam.SkillIntanceID;
                }

                param.listTarget.Add(Context.GetContext());

                if (param.listTarget.Count < 1)
                    return;
         
                // Effects are invoked in list order with the same parameter object.
                for (int i = 0; i < Context.staticData.LoopSkillEffects.Count; ++i)
                {
                    xGameUtility.TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(Context.staticData.LoopSkillEffects[i], param);
                }
            }
        }

        protected void _OnCollisionCountChanged(int iCur, int iLast)
        {
            if (null == Context)
                 return ;
            // When the collision limit is reached, life ends only for a master object or one with
            // no destroy effects. Otherwise this listener leaves the object alive.
            if(iCur >= Context.staticData.MaxCollisionCount)
            {
                if(Context.IsMaster || Context.staticData.DestroySkillEffects.Count <= 0)
                {
                    _EndLife();
                }
            } 
        }

        protected void _OntargetCountChanged(int iCur, int iLast)
        {
            if (null == Context)
                return ;
            // Zero or negative remaining targets end the life immediately.
            if(iCur <= 0)
            {
                _EndLife();
            }
        }


        
    }
}
