/*
 * Start takes a pooled effect object by FX id, stores the creator in effect slot 7, sets a boss
 * effect model on the character, and registers visibility and disappear listeners. Update moves
 * that object after the character each frame, switching between stand and run animations. For
 * characters owned by the main hero, Update also creates a countdown panel once. The buff ends
 * when its lasted time runs out or slot 7 loses its positive ID. Stop undoes the registrations,
 * plays a death effect on the object, and recycles the object and the panel, in that order.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameUtility.Helper;
using xGameData.Charactor;
using FXData = xGameData.FX.FXData;
using xGameEngine.FX;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameEngine.MemCache.GameObjectCachePool;
using BattleEffect = selneRo.GameLogic.ConcreteCharactor.BattleEffect;
/// <summary>
/// Buff基础行为第五十行为，召唤怪物
/// </summary>
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Summons a visual companion that follows the character, shows a countdown panel for the main
    /// hero's own units, and plays a death effect on stop.
    /// </summary>
    public class BuffBaseAction50 : DynamicActorBuff
    {
        
        public BuffBaseAction50()
        {
            
        }

        #region 继承

        /// <summary>
        /// The companion steps below run only while the effect object exists. The expiry check at
        /// the end runs either way.
        /// </summary>
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            //更新
            m_fCurLastTime += fElpaseTime;

            //跟随特效
            if (m_FxObj != null)
            {
                if (null == m_anim)
                {
                    // The animation and panel are fetched lazily on update, after Start has placed
                    // the object.
                    m_anim = m_FxObj.GetComponent<Animation>();
                }
                // After the first successful fetch m_uiObject stays non-null, so each run creates
                // and initialises the panel only once.
                if ( null == m_uiObject && m_IsMainActor)
                {
                    m_uiObject  = TSingleton<GameObjectCacheMgr>.GetInstance().GetObjectUI( "UIPrefab/TimePanel", Vector3.zero, true) as GameObject;
                    if (m_uiObject != null)
                    {
                        hpPanelT = m_uiObject.transform;
                        // The panel is attached under the shared HP root before its transform is
                        // checked, so the failure branch recycles an object that was already
                        // parented.
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);
                        // When this branch clears m_uiObject, the next Update tries to fetch the
                        // panel again.
                        if (null == hpPanelT)
                        {
                            DevDebug.LogError("查找TimePanel失败");

                            if (m_uiObject != null)
                            {
                                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                            }

                            m_uiObject = null;
                        }
                        else
                        {
                            // The panel script is found by type name, and its Init(GameObject,
                            // int, int) is called through reflection. If the component or method
                            // is missing, the panel stays attached but is never initialised.
                            Component component = hpPanelT.GetComponent("TimePanel");
                            if (component != null)
                            {
                                System.Reflection.MethodInfo method = component.GetType().GetMethod("Init", new System.Type[] {typeof(GameObject), typeof(int), typeof(int)});
                                if (method != null)
                                {
                                    // Remaining time is passed to the panel in milliseconds.
                                    method.Invoke(component, new object[] { m_FxObj,(int)((m_param.fLastedTime - m_fCurLastTime) * 1000) ,m_SkillID});    
                                }
                            }
                            
                        }
                    }
                }
                // Following starts only after an Animation component is found. Without one, the
                // object stays where Start placed it.
                if (null != m_anim)
                {
                    Vector3 pos = Context.transform.position;
                    Vector3 dir;
                    Vector3 direction = pos - m_FxObj.transform.position;
                    // y is zeroed after normalising, so the companion turns only around the
                    // vertical axis. A zero result, such as when the owner is straight above it,
                    // leaves its facing unchanged.
                    dir = direction.normalized;
                    dir.y = 0;

                    if (dir != Vector3.zero)
                    {
                        m_FxObj.transform.forward = dir;
                    }
                    // Distance comes from the helper, with the owner's collider radius passed as
                    // the bound on the owner's side and 0 on the companion's side.
                    float dist = xGameObjectUtility.Vector3To2DistanceWithBound(pos, Context.colliderRaidus, 0, m_FxObj.transform.position, 0, 0);

                    // Hysteresis: stops under 2 units and resumes only at 3 or more, so it does
                    // not flicker between stand and run at one distance.
                    if (dist < 2)
                    {
                        m_canmove = false;
                    }
                    else if (dist >= 3)
                    {
                        m_canmove = true;
                    }
                    // Beyond 7 units the companion is snapped to 2 units behind the owner.
                    if (dist > 7)
                    {
                        m_FxObj.transform.position = Context.transform.position - Context.transform.forward * 2;
                    }
                    if (!m_canmove)
                    { //停止动作
                        if (!m_anim.IsPlaying("battlestand"))
                        {
                            m_anim.CrossFade("battlestand");
                        }
                    }
                    else
                    {
                        Vector3 posdest;

                        // While the owner moves, the companion copies the owner's frame
                        // displacement; otherwise it walks at the skill move speed, stored in
                        // hundredths per second.
                        if (Context.Moving)
                        {
                            // The step length is how far the owner moved since the last following
                            // frame, applied along the companion's own facing.
                            posdest = m_FxObj.transform.position + m_FxObj.transform.forward * (pos - m_lastTargetPos).magnitude;
                        }
                        else
                        {
                            int value = 0;
                            Context.DynamicData.GetValue((int)(CharactorDataDefine.EACTORDATA.EACTOR_SKILL_MOVE_SPEED), out value);
                            // Example: a move speed of 350 and a frame of 0.02s give 3.5 * 0.02 =
                            // 0.07 units this frame. A failed lookup leaves value at 0, so the
                            // companion does not advance.
                            posdest = m_FxObj.transform.position + (m_FxObj.transform.forward * (value / 100.0f) * fElpaseTime);
                        }
                        // y is pinned to the owner's height, so the companion never climbs or
                        // sinks on its own.
                        posdest.y = Context.transform.position.y;
                        m_FxObj.transform.position = posdest;
                        if (!m_anim.IsPlaying("battlerun"))
                        {
                            m_anim.CrossFade("battlerun");
                        }
                    }
                    // Recorded on every following frame, so the next moving frame measures one
                    // frame of owner displacement.
                    m_lastTargetPos = pos;
                }
            }

            // Also ends when effect slot 7 no longer holds a positive ID; base.Update runs again
            // so the stop is processed this frame.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime || Context.BEffectData[7].ID <= 0)
            {
                // && binds tighter than ||, so the slot-7 check ends the buff even when it has no
                // time limit.
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            bool bRet = base.Start(param);
            if (!bRet)
            {
                return false;
            }
            // A null effect data makes Start fail after base.Start has already succeeded, before
            // any object is fetched or listener added.
            if (null == Context.BEffectData)
            {
                return false;
            }
            //复位
            _Reset();
           
            //计算参数
            m_SkillID = Data.GetParam(0);
            m_FxID = Data.GetParam(1);
            m_SkillEffectID = Data.GetParam(2);
            // This decides whether the countdown panel is shown. It is compared against the same
            // main hero master ID that _DeadEffect uses.
            m_IsMainActor = (Context.OwnerID == LevelInfoManager.GetInstance().GetMainHeroMasterID());
            FXData data = TSingleton<FXController>.GetInstance().GetData(m_FxID);
            // The resource path is picked by the level-of-detail manager for the current quality
            // setting. The object is taken from the cache at the character's position.
            string path = TSingleton<LodResManager>.GetInstance().GetLodPath(data.ResPath, TSingleton<QualityManager>.GetInstance().QualitySetter);
            m_FxObj = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(path, Context.transform.position, true) as GameObject;

            

            // Applies current visibility immediately, since the listener only fires on later
            // changes.
            _VisbleChange(Context.VisibleMask, 0);

            if (m_param != null)
            {
                // Slot 7 is the same slot Update checks, so clearing its ID elsewhere stops this
                // buff on the next frame.
                Context.BEffectData[7].CreateID = m_param.CreatorID;
            }
            
            Context.BEffectData.SetBattleBossEffectModel(m_SkillID, BattleEffect.BATTLEEFFECTTYPE.Effect_Boss);
            // Both listeners are removed in Stop, so each Start must be paired with a Stop to
            // avoid stale callbacks.
            Context.AddVisibleListener(_VisbleChange);
            Context.DissappearFlag.AddListener(_DisapperChange);

            return true;
        }

        public override void Stop()
        {
            if (Context != null)
            {
                if (Context.BEffectData != null)
                {
                    Context.BEffectData.RemoveBattleBossEffectModel();
                }
                Context.RemoveVisibleListener(_VisbleChange);
                Context.DissappearFlag.RemoveListener(_DisapperChange);
                // The death effect is played before the object is recycled below.
                _DeadEffect();

                if (null != m_FxObj)
                {
                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_FxObj);
                }

                if (m_uiObject != null)
                {

                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                    
                }
            }

            // These are cleared even when Context is null. In that case the objects are dropped
            // without being recycled.
            m_FxObj = null;
            m_uiObject = null;
            // 重置
            
            base.Stop();
        }
        /// <summary>
        /// A fresh instance is returned and no state is copied; Start fills everything from its
        /// parameters.
        /// </summary>
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction50();
        }

        // 可见性变化
        void _VisbleChange(int iCur, int iLast)
        {
            if (m_FxObj == null)
            {
                return;
            }

            // Shown when fully visible or on the player's team, but never while the disappear flag
            // is set.
            if (iCur == 0 || Context.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                // The disappear flag overrides both the visibility mask and the team check.
                if (!Context.DissappearFlag.Value)
                {
                    m_FxObj.SetActive(true);
                    return;
                }
            }

            m_FxObj.SetActive(false);
        }

        // 消失状态变化
        void _DisapperChange(bool iCur, bool iLast)
        {
            if (m_FxObj == null)
            {
                return;
            }

            // Mirror of _VisbleChange for disappear-flag changes: shown only when not disappearing
            // and the visibility mask is 0.
            if (!iCur && Context.VisibleMask == 0)
            {
                m_FxObj.SetActive(true);
            }
            else
            {
                m_FxObj.SetActive(false);
            }
        }


        /// <summary>
        /// The death effect is placed on the companion before it is recycled, so Stop calls this
        /// first.
        /// </summary>
        void _DeadEffect()
        {
            if (Context == null)
            {
                return;
            }
            //死亡特效
            if (null != m_FxObj)
            {
                // The pooled parameter block is filled from the character's own instance, audio,
                // scale, team and skin, so the effect matches its owner.
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = m_FxObj.transform;
                param.iPlayerInstID = Context.InstanceID;
                param.audioSource = Context.audio;
                                param.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
                param.iScale = Context.staticData.EffectScale;
                param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                param.onAttachToParent = Context.GetAttachSfxHandler();
                param.TargetType = (int)Context.staticData.RoleType;
                param.teamId = Context.TeamID;
                param.skinId = Context.SkinID;
                float fDuration = 0;
                // The effect id is fixed and the returned duration is not used. The handle is kept
                // so _Reset stops the effect at the next Start.
                m_DeadFx = TSingleton<FXController>.GetInstance().PlayEffect(10035 /*无双死亡特效*/, param, out fDuration);
            }
        }

        #endregion

        #region 功能
        /// <summary>
        /// Called from Start after base.Start succeeds. It clears per-run ids, the timer and the
        /// cached animation, and stops any leftover death effect.
        /// </summary>
        private void _Reset()
        {
            //重置
            m_SkillID = 0;
            m_SkillEffectID = 0;
            m_fCurLastTime = 0;
            m_uiObject = null;
            // A death effect left from a previous run is stopped here, i.e. at the next Start.
            if (m_DeadFx != null)
            {
                m_DeadFx.Stop();
                m_DeadFx = null;
            }
            m_anim = null;
            m_FxID = 0;
            m_canmove = false;
        }

        /// <summary>
        /// Only the timer restarts. The panel keeps the countdown it was given at creation, because
        /// Init runs only when the panel is first made.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }
        #endregion
        //参数
        private int m_SkillID;          //召唤结束时调用的技能
        private int m_SkillEffectID;    //召唤结束时调用的技能的特效的ID
        private int m_FxID;             //创建的特效id
        private GameObject m_FxObj;     //特效对象
        /// <summary>
        /// Handle of the last death effect. It outlives Stop until the next _Reset.
        /// </summary>
        private FXActor m_DeadFx;
        private Animation m_anim;
        /// <summary>
        /// Hysteresis flag: false under 2 units, true from 3 units, and unchanged in between.
        /// </summary>
        private bool m_canmove;
        /// <summary>
        /// The owner's position on the previous following frame, used for the step length while the
        /// owner moves.
        /// </summary>
        private Vector3 m_lastTargetPos = Vector3.zero;
        //UI
        // 小时间图表
        protected GameObject m_uiObject;
        private Transform hpPanelT;
        /// <summary>
        /// Set in Start. Only main-hero-owned characters get the countdown panel.
        /// </summary>
        private bool m_IsMainActor;
    }
}
