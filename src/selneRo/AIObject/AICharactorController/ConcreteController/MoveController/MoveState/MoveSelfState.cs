/*
 * Chases a given character's "Dummy_middle" transform at the static speed and, on contact, fires
 * the collision effects onto it. The pool's AutoCreate calls Init with the target and AI
 * parameter, whose skill parameter is kept. Update re-aims every frame and stores a velocity,
 * which FixedUpdate applies through Context.Move. FixedUpdate also aims once itself while that
 * velocity is still zero. When the bounded distance between the two colliders drops below 0.1,
 * EndStateEffect runs the skill effects and Reset resets the character. Finished is only set
 * through OnExit, when the target is no longer alive.
 */
using System;
using UnityEngine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.AIObject.AICharactorController.ConcreteController.CollisionController;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    class MoveSelfStatePool : TPoolClass<MoveSelfState>
    {
        public static MoveSelfState AutoCreate(DynamicCharactor mCurTarget, SummonInstAIAddToSceneParam AIParam)
        {
            MoveSelfState state = TPoolClass<MoveSelfState>.AutoCreate();
            state.Init(mCurTarget, AIParam);
            return state;
        }

    }

    class MoveSelfState : AbstructAICharactorState
    {
        private Vector3 m_lastPos = Vector3.zero;
        /// <summary>
        /// Velocity set by Update (or by the first FixedUpdate) and applied each fixed step; zero
        /// means not aimed yet.
        /// </summary>
        private Vector3 m_speed = Vector3.zero;
        private float m_fFlyDistance;//飞行距离
        private DynamicCharactor m_CurTarget = null;        //当前目标
        private float t = 0;
        private Transform m_traceTarget;//自动寻路增加字段
        /// <summary>
        /// Kept from Init; EndStateEffect and _CmplEffect read its source type and instance id.
        /// </summary>
        protected SkillParam m_skillParam;
        public MoveSelfState()
            : base()
        {
        }
        public void Init(DynamicCharactor mCurTarget, SummonInstAIAddToSceneParam AIParam)
        { 
            m_CurTarget = mCurTarget;
            InitAIParam(AIParam);
            if(AIParam != null)
            {
                m_skillParam = AIParam.skillParam;
            }
        }

        public override void Dispose(bool bShouldRecycle)
        {
            m_CurTarget = null;
            m_traceTarget = null;
            m_skillParam = null;
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<MoveSelfState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            m_fFlyDistance = 0.0f;
            m_lastPos = Context.transform.position;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;

            // m_CurTarget must be set by Init before entry, since it is used here without a null
            // check.
            m_traceTarget = m_CurTarget.findUserTransform("Dummy_middle");

            // Short remaining lifetimes are raised: 3 s becomes 10 s, while 7 s is left as it is.
            if (Context.RemainLifeTime < 5.0f)
            {
                Context.RemainLifeTime = 10.0f;
            }
            m_speed = Vector3.zero;
            return true;
        }

        public override bool OnExit()
        {
            if (!base.OnExit())
            {
                return false;
            }
            m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            return true;
        }

        public override void Reset()
        {
            base.Reset();
            m_fFlyDistance = 0.0f;
            Context.Reset();
        }

        /// <summary>
        /// fixed updatel事件
        /// </summary>
        /// <param name="fElapseTime"></param>
        public override void FixedUpdate(float fElapseTime)
        {

            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }
             // On the first fixed step after entry no Update has aimed yet, so the direction and
             // velocity are computed here.
             if (m_speed == Vector3.zero)
             {
                Vector3 relative = m_traceTarget.position - Context.transform.position;
                relative.Normalize();
                Context.transform.forward = relative;
                Context.transform.rotation = Quaternion.LookRotation(relative);
                 m_speed = relative * Context.staticData.Speed;
             }

            Context.Move(m_speed * fElapseTime);
        }
// AI移动／更新的Update逻辑
        public override int Update(float fElapseTime)
        {
            // Without a trace transform nothing is tracked and the state is only reported.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished || m_traceTarget == null)
            {
                return (int)(m_state);
            }
            // 检查是否有效
            if (!CharactorHelper.IsValid(Context))
            {
                return (int)(m_state);
            }
            Vector3 relative = m_traceTarget.position - Context.transform.position;
            relative.Normalize();
            Context.transform.forward = relative;
            Context.transform.rotation = Quaternion.LookRotation(relative);
            m_speed = relative * Context.staticData.Speed;
            
            float dist = Vector3.Distance(Context.transform.position, m_lastPos);
            m_fFlyDistance += dist;
            m_lastPos = Context.transform.position;
            //判断目标是否存活
            if (m_CurTarget != null && !m_CurTarget.Alive.Value)
            {
                OnExit();
            }
            // Distance between the two collision bounds, using each side's radius and height; the
            // target's height is scaled by its combat Scale.
            float d = xGameObjectUtility.Vector3To2DistanceWithBound(Context.CollisionDummytransform.position, Context.staticData.Collsion, Context.colliderHigh, m_CurTarget.transform.position, m_CurTarget.colliderRaidus, m_CurTarget.colliderHigh * m_CurTarget.CombateData.Scale);
            if (d < 0.1f || m_traceTarget == null)
            {
                EndStateEffect();
                Reset();
            }
            return (int)(m_state);
        }

        /// <summary>
        /// Builds a fresh SkillParam raised by this character's owner with the current target as
        /// its only target; m_skillParam must be non-null here.
        /// </summary>
        private void EndStateEffect()
        {

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context.GetContext();
            param.SkillSourceType = m_skillParam.SkillSourceType;
            param.listTarget.Add(m_CurTarget);
            _CmplEffect(param);
        }

        protected bool _CmplEffect(SkillParam param)
        {
            // When CheckShildByID fails, no effect runs and false is returned.
            if (!TSingleton<SkillEffectInvoker>.GetInstance().CheckShildByID(Context.GetContext(), m_CurTarget, m_skillParam.SkillIntanceID))
            {
                return false;
            }
            string collisionEffectList = string.Empty;
            // Looks up the '|'-separated effect id list for this character, passing 1 and the
            // distance moved.
            AICharactorManger.GetInstance().GetOnCollisionAIParam(Context.staticData.LuaPath, Context.InstanceID,
                Context.staticData.RoleID, 1, Context.MoveDistance, out collisionEffectList);
            if (collisionEffectList != null && collisionEffectList != string.Empty)
            {
                if(m_skillParam != null)
                {
                    param.SkillSourceType = m_skillParam.SkillSourceType;
                    param.SkillIntanceID = m_skillParam.SkillIntanceID;
                }
                // E.g. "101|205" invokes effect 101, then 205, with the same param. Any entry that
                // is not an integer, including an empty one, makes int.Parse throw.
                string[] effectList = collisionEffectList.Split('|');
                foreach (string effectID in effectList)
                {
                    int id = int.Parse(effectID);
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(id, param);                        
                }
            }
            return true;
        }
    }
}
