/*
 * Keeps an AI object pinned to a dummy point on its context character and links it to the first
 * skill target through a SrcToTarget component. The object ends through Reset when either
 * character becomes invalid or dead, or when the two are at least the maximum distance apart. It
 * also ends when a finished sync event arrives for this instance, or when the context ends a
 * simple-summon skill. Reset may fire destroy skill effects, removes both listeners and marks the
 * object finished. It can also ask the context to return to idle. Dispose clears references and
 * recycles into this class's pool.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.AIObject;
using xGameData.Charactor;
using xGameData.Skill;
using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    /// <summary>
    /// AI物件类
    /// </summary>
    class AbsorbAICharactor : AICharactor
    {
        /// <summary>
        /// First skill target; Reset and Dispose clear it.
        /// </summary>
        protected  DynamicCharactor m_target;
        /// <summary>
        /// Link component on the first child: its src is this object and its des is the target's
        /// middle dummy.
        /// </summary>
        protected SrcToTarget m_stt;
        /// <summary>
        /// Dummy transform on the context, looked up by the static data's ObjectDummy, that this
        /// object follows each frame.
        /// </summary>
        protected Transform trans;
        /// <summary>
        /// Taken from the summon parameter and compared against the distance between the context
        /// and the target.
        /// </summary>
        protected float m_MaxDistance;
        protected Vector3 m_lastPos = new Vector3();
        #region function
        public AbsorbAICharactor()
        {
            
        }

        public override void Dispose(bool bShouldRecycle)
        {
            m_target = null;
           
            trans = null;
            // The base is told not to recycle; recycling into this class's own pool happens only
            // here, when requested.
            base.Dispose(false);
            if (bShouldRecycle)
                TPoolClass<AbsorbAICharactor>.Recycle(this);
        }
        /// <summary>
        /// 在场景中加入模型
        /// </summary>
        /// <param name="paramter"></param>
        public override bool OnAddToSecne(object[] paramter)
        {
            // The base call runs before the parameter array is checked for null or empty.
            if (!base.OnAddToSecne(paramter)) return false;
            if (paramter == null) return false;
            if (paramter.Length < 1) return false;
            SummonInstAIAddToSceneParam p = paramter[0] as SummonInstAIAddToSceneParam;
            if (p == null) return false;
            InitAIParam(p);
            m_param = p.skillParam;
            // Expects the first child of this object to carry the SrcToTarget component.
            m_stt = transform.GetChild(0).GetComponent<SrcToTarget>();
            AICharactorData data = base.staticData;
            // If the context is invalid, trans is not set here; Update skips all its work while
            // trans is null.
            if (CharactorHelper.IsValid(m_context))
            {
               trans= m_context.findUserTransform(data.ObjectDummy);
               transform.position = trans.position;
            }
            // Only the first target is used. Failing here returns before either listener is added.
            m_target = p.skillParam.listTarget[0];
            if (!CharactorHelper.IsValid(m_target))
            {
                DevDebug.LogError("skillParam.listTarget[0] == null");
                return false;
            }
            //找到目标挂点
            Transform target_transform = m_target.findUserTransform("Dummy_middle");
            m_stt.src = this.transform;
            m_stt.des = target_transform;
            // Sets the distance limit that Update checks every frame.
            m_MaxDistance = p.maxdistance;
            //设置监听事件
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnSkillUseEnd);	//监听技能结束
            // Two listeners are added here, and Reset removes both.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            return true;
        }
        /// <summary>
        /// The object snaps to the context dummy after the base update, then the end conditions are
        /// checked. With a maximum distance of 10, a gap of exactly 10 already resets, because the
        /// test is greater-or-equal.
        /// </summary>
        public override void Update(float fTime, float fElapseTime)
        {
            if (State == EAIObjectState.EAIOS_FINISHED)
                return; 
            if (null == transform || null == trans) return; 
            base.Update(fTime, fElapseTime);
            this.transform.position = trans.position;
            if (!CharactorHelper.IsValid(m_context) || !CharactorHelper.IsValid(m_target))
            {
                Reset();
                return;
            }
            if (!m_context.Alive.Value || !m_target.Alive.Value)
            {
                Reset();
                return;
            }
            if (Vector3.Distance(m_context.transform.position ,m_target.transform.position) >= m_MaxDistance)
            {
                Reset();
                return;
            }
        }

        public override void Reset()
        {
            // Destroy effects fire only when m_fLifeTime is below zero and the list is not empty.
            // Their targets are the context, its current enemy if any, and m_target if it is not
            // already listed. Each effect receives the same parameter object, with its source type
            // and instance ID copied from m_param when it exists.
            if (m_fLifeTime < 0&&staticData.DestroySkillEffects.Count>0)
            {
                SkillParam oParam = SkillParam.AutoCreate();
                oParam.raiser = m_context;
                oParam.loc = this.transform.position;
                oParam.Targetloc = this.transform.position;
                oParam.listTarget.Add(this.m_context);
                if (m_context.CurrentEnemy != null)
                    oParam.listTarget.Add(m_context.CurrentEnemy);
                if (this.m_param != null)
                {
                    oParam.SkillSourceType = m_param.SkillSourceType;
                    oParam.SkillIntanceID = m_param.SkillIntanceID;
                }
                if (m_target != null)
                {
                    if (!oParam.listTarget.Contains(m_target))
                    {
                        oParam.listTarget.Add(m_target); 
                    }
                    
                }
                for (int i = 0; i < staticData.DestroySkillEffects.Count; i++)
                {
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(staticData.DestroySkillEffects[i], oParam);
                }
            }
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnSkillUseEnd);	//监听技能结束
            // Marking the object finished makes Update and the sync handler return early from now
            // on.
            State = EAIObjectState.EAIOS_FINISHED;
            m_target = null;
            m_stt = null;
            // The idle request is made before base.Reset runs.
            _ContextChangeState();
            base.Reset();
        }
        /// <summary>
        /// Sends an idle change-action request for the context only when m_param has a positive
        /// source type and its raiser is the context. The context must also be valid and own that
        /// skill as a simple-summon, portable-operation model.
        /// </summary>
        void _ContextChangeState()
        {
            #region handle for auxiliary context
           
            if (m_param == null || m_param.SkillSourceType <= 0) return;
            if (m_param.raiser != m_context) return; //只需要对发起者进行状态恢复
            if (!CharactorHelper.IsValid(m_context)) return;
            selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel oSkill = m_context.GetSkillModelBySkillID(m_param.SkillSourceType);
            if (oSkill == null || oSkill.Model == null) return;
            if (oSkill.Model.ReleaseType == SkillModel.ESkillReleaseType.EW_SUMMON_SIMPLE &&
            oSkill.Model.OprationType == SkillModel.ESkillOperationType.EOPT_PORTABLE)
            {
                ChangeActionArgs oTCArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                oTCArgs.actionStatus = (int)EActionFSMStatus.EAS_IDLE;
                oTCArgs.operationt_changesource = OperationTypeSource.OTS_NONE;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, oTCArgs);
            }
            #endregion
        }
        #endregion

        #region event
        /// <summary>
        /// Only finished-state events for this instance cause a reset; any other event is ignored
        /// and the listener stays.
        /// </summary>
        void _OnAIObjectSyc(object sender, System.EventArgs e)
        {
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            AIObjectTargetEvent oEvent = e as AIObjectTargetEvent;
            if (oEvent == null) return;
            if (oEvent.iAIState != (int)EAIObjectState.EAIOS_FINISHED) return;
            if (oEvent.iAIRoleID != this.AIIntanceID) return;
            Reset();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
        }

        /// <summary>
        /// Reacts only to skill-end events raised by the context. The end of any simple-summon
        /// skill resets this object, not just the skill that created it.
        /// </summary>
        void _OnSkillUseEnd(object raiser, System.EventArgs e)
        {
            UseSkillSuccessArgs oEventArgs = e as UseSkillSuccessArgs;
            if (oEventArgs == null) return;
            DynamicCharactor oActor = raiser as DynamicCharactor;
            if (oActor != this.m_context) return;
            SkillModel skillModel = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(oEventArgs.SkillID);
            if (skillModel != null && skillModel.ReleaseType == SkillModel.ESkillReleaseType.EW_SUMMON_SIMPLE)
            {
                Reset();
            }
        }
        #endregion
    }
}
