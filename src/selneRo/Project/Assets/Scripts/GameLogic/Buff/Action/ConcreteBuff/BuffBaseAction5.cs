/*
 * Applies a timed or permanent change to one character attribute, configured by the buff data's
 * first five parameters. Start either changes the attribute's maximum directly (method 4) or
 * registers a value decorator whose Calculate callback supplies the bonus each time the attribute
 * is recomputed. Stop removes the change by the same path it was added. Each Update advances the
 * optional decline schedule and the direction check, both of which force a recompute so Calculate
 * can shrink or zero the bonus, then ends the buff once the lasted time runs out.
 */
using UnityEngine;
using System;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameEngine.DataComponet;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
/// <summary>
/// Buff基础行为 数值变更
/// </summary>
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction5 : DynamicActorBuff
    {
        //变化逻辑
        enum CheckDirection
        {
            /// <summary>
            /// With Forward the bonus applies only while the creator is inside the cone in front of
            /// the affected character; with Backward only while the creator is outside that cone.
            /// </summary>
            None  =0, //无判定
            Forward = 1, //锥形
            Backward = 2, //背后
        }

        #region 成员

        // 当前攻击CD
        private float m_fCurCD;
        //属性类型
        private CharactorDataDefine.EACTORDATA m_eAttributeType;
        // 方法
        private int m_iAlterMethod;
        // 值
        private int m_iAlterValue;
        //数值处理
        private DataValueComponet decorator;
        // 修正器
        private DecoratorTime decor;
        //判定类型
        private CheckDirection m_checktype;
        //创建者
        private DynamicCharactor m_Creator;
        //是否禁用
        private bool m_bDisalbe;

        /// <summary>
        /// Decline mode from parameter 4: 0 means none, 1 reduces the bonus linearly over the
        /// lifetime, and 2 or any other value leaves it unchanged.
        /// </summary>
        private int m_delineType;
        /// <summary>
        /// Seconds per decline step: the CD time, or the lasted time when the CD is not positive.
        /// </summary>
        private float m_delinepertime;
        private float m_delinePerValue;
        /// <summary>
        /// Seconds accumulated toward the next decline step.
        /// </summary>
        private float m_delineteptime;
        /// <summary>
        /// Decline steps taken so far, capped at m_delineNum in DelineChangeValue.
        /// </summary>
        private float m_delinetemValue;
        /// <summary>
        /// Set only in Start when decline applies; DelineUpdate does nothing while it is false.
        /// </summary>
        private bool m_delinebegin;
        /// <summary>
        /// Total steps over the lifetime, lasted time divided by step time; e.g. 10 s with a 2 s CD
        /// gives 5.
        /// </summary>
        private float m_delineNum;

        #endregion

        #region 继承

        /// <summary>
        /// Drops the creator reference before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            m_Creator = null;
            base.Dispose();
        }
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_NONE)
            {
                return;
            }
            DelineUpdate(fElpaseTime);
            _UpdateDirectionCheck();
            m_fCurLastTime += fElpaseTime;
            // A lasted time of 0 or less never expires here.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }
            // The CD timer only wraps back to zero; nothing else in this class reads it.
            m_fCurCD += fElpaseTime;
            if (m_fCurCD >= m_param.fCDTime)
            {
                m_fCurCD = 0.0f;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            // Cleared before base.Start so that a failed start leaves decline inactive.
            m_delinebegin = false;
            bool bRet = base.Start(param);
            if (!bRet)
            {
                return false;
            }
            //复位
            _Reset();
            //计算参数
            m_Creator = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);
            // Parameter layout: 0 attribute id, 1 alter method, 2 alter value, 3 direction check,
            // 4 decline type.
            m_eAttributeType = (CharactorDataDefine.EACTORDATA)Data.GetParam(0);
            m_iAlterMethod = Data.GetParam(1);
            m_iAlterValue = Data.GetParam(2);
            m_checktype = (CheckDirection)Data.GetParam(3);


            m_delineType = Data.GetParam(4);
            m_delinetemValue = 0.0f;
            m_delineteptime = 0.0f;

            // Method 4 sets a max-value modification instead of a decorator; Stop resets it to 0,
            // and decline only starts when a decorator exists.
            if (m_iAlterMethod == 4)
            {
                Context.DynamicData.ModifyMaxValue((int)m_eAttributeType, m_iAlterValue);
            }
            else if (m_iAlterValue != 0)
            {
                // The decorator delegates to Calculate, so the bonus is re-evaluated on every
                // recompute rather than fixed at start.
                decorator = DataValueComponet.AutoCreate(Calculate, 0, 1);

                //先清理下
                RangedDecoratedData data = Context.DynamicData.GetData((int)m_eAttributeType);
                if (data != null && data.FindDecorates(decorator))
                {
                    data.RemoveDecorator(decorator);
                }

                //Buff效果
                if (m_param.fLastedTime > 0)
                {
                    // With a lifetime the decorator is wrapped in a DecoratorTime and added
                    // through Context; Stop and _Restart choose the same branch by the same
                    // lasted-time test.
                    decor = new DecoratorTime(decorator, m_param.fLastedTime);
                    Context.AddDecorate((int)m_eAttributeType, decor);
                }
                else
                {
                    Context.DynamicData.AddDataDecorate((int)m_eAttributeType, decorator);
                }
            }


           
            if (m_delineType != 0 && decorator!=null)
            {
                m_delinepertime  = m_param.fCDTime;
                // When the CD is 0 or less the step is the whole lifetime, giving a single step.
                m_delinepertime = (m_delinepertime>0)?m_delinepertime:m_param.fLastedTime;
                m_delineNum = m_param.fLastedTime / m_delinepertime;
                m_delinebegin = true;
            }
            return true;
        }
        /// <summary>
        /// Clears decorator and decor after removal, so a later Stop skips removal.
        /// </summary>
        public override void Stop()
        {
            if (Context != null && Context.DynamicData != null)
            {
                if (m_iAlterMethod == 4)
                {
                    Context.DynamicData.ModifyMaxValue((int)m_eAttributeType, 0);
                }

                if (decorator != null)
                {
                    if (m_param.fLastedTime > 0)
                    {
                        Context.RemoveDecorate((int)m_eAttributeType, decor);
                    }
                    else
                    {
                        Context.DynamicData.RemoveDataDecorate((int)m_eAttributeType, decorator);
                    }
                    decorator = null;
                    decor = null;
                }
            }

            _Reset();
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction5();
        }

        /// <summary>
        /// Ends the buff only when the reported dead actor is this buff's creator.
        /// </summary>
        protected void _OnActorDeadEvent(object sender, System.EventArgs param)
        {
            DeadEventArgs eventArgs = param as DeadEventArgs;
            if (null == eventArgs)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }

            if (eventArgs.iDeadActorID == m_param.CreatorID)
            {
                State = BuffState.EBS_STOP;
            }
        }


        /// <summary>
        /// Sets m_bDisalbe from where the creator stands relative to the affected character,
        /// forcing a recompute when the bonus is disabled or an earlier disable is lifted.
        /// </summary>
        protected void _UpdateDirectionCheck()
        {
            if (m_checktype == CheckDirection.None)
            {
                m_bDisalbe = false;
                return;
            }

            // An invalid Context or creator counts as disabled, without forcing a recompute.
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(m_Creator))
            {
                m_bDisalbe = true;
                return;
            }

            //检查
            Vector3 forwad = Context.transform.forward;
            Vector3 dir = m_Creator.transform.position - Context.transform.position;
            // Vector3.Angle gives 0 to 180 degrees, so a creator directly behind yields 180 and
            // lies outside a 75-degree cone.
            float angle = Vector3.Angle(forwad, dir);

            bool bInsideAngle = false;

            int forwardAngle = 75;
            {
                // The cone angle comes from a global combat parameter, 75 when it is unavailable.
                if (!LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_BACKWARD_ANGLE, out forwardAngle))
                {
                    forwardAngle = 75;
                }
            }
            if (angle < forwardAngle)
            {
                bInsideAngle = true;
            }


            // While the check fails this branch runs on every update, forcing a recompute each
            // time.
            if (m_checktype == CheckDirection.Forward && !bInsideAngle)
            {
                m_bDisalbe = true;
                _ResetValue();
            }
            else if (m_checktype == CheckDirection.Backward && bInsideAngle)
            {
                m_bDisalbe = true;
                _ResetValue();
            }
            else if (m_bDisalbe)
            {
                // Reached when the check passes again after a disable, so the bonus returns.
                m_bDisalbe = false;
                _ResetValue();
            }
        }

        /// <summary>
        /// ForceUpdateDecorate recomputes the attribute, which calls Calculate with the current
        /// disable and decline state.
        /// </summary>
        private void _ResetValue()
        {
            if (Context == null)
            {
                return;
            }
            Context.DynamicData.ForceUpdateDecorate((int)m_eAttributeType);
        }


        #endregion

        #region 功能
        /// <summary>
        /// Returns the bonus: method 1 a flat value, method 2 a percent of iBase, method 3 a
        /// percent of the attribute's current value, with attack using max HP for both percent
        /// methods; other methods give 0. The result is multiplied by Overlay, then declined.
        /// </summary>
        private int Calculate(int iBase, int iCalculate, int a)
        {
            if (m_checktype != CheckDirection.None && m_bDisalbe)
            {
                return 0;
            }
            if (State == BuffState.EBS_NONE)
            {
                return 0;
            }

            int iAlter = 0;
            if (m_iAlterMethod == 1)
            {
                iAlter = m_iAlterValue;
            }
            else if (m_iAlterMethod == 2)
            {
   
                    if (m_eAttributeType == CharactorDataDefine.EACTORDATA.EACTOR_ATTACK && Context != null)
                    {
                        int maxhp = 0;
                        if (Context.DynamicData.GetValue((int)(CharactorDataDefine.EACTORDATA.EACTOR_HP_MAX), out maxhp))
                        {
                            // Integer math truncates: value 20 with max HP 1000 gives 200, value 7
                            // with 15 gives 1.
                            iAlter = (maxhp * m_iAlterValue / 100);
                        }
                    }
                    else
                    {
                        iAlter = (iBase * m_iAlterValue / 100);
                    }

            }
            else if (m_iAlterMethod == 3)
            {
                int nValue = 0;
                if (m_eAttributeType == CharactorDataDefine.EACTORDATA.EACTOR_ATTACK && Context != null)
                {
                    if (Context.DynamicData.GetValue((int)(CharactorDataDefine.EACTORDATA.EACTOR_HP_MAX), out nValue))
                    {
                        iAlter = (nValue * m_iAlterValue / 100);
                    }
                }
                else if (Context.DynamicData.GetValue((int)m_eAttributeType, out nValue))
                {
                    iAlter = (nValue * m_iAlterValue / 100);
                }
            }
            iAlter *= Overlay;
            iAlter = DelineChangeValue(iAlter);
            return iAlter;
        }

        /// <summary>
        /// Start looks the creator up again right after this clears it.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0.0f;
            m_fCurLastTime = 0.0f;
            m_Creator = null;
        }
        /// <summary>
        /// Resets the timed decorator to the full lasted time, lifts the direction disable and
        /// recomputes the bonus.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
            if (decor != null && m_param.fLastedTime > 0 && Context != null)
            {
                Context.SetDecorateTime((int)m_eAttributeType, decor, m_param.fLastedTime);
            }
            m_fCurCD = 0.0f;
            m_bDisalbe = false;
            _ResetValue();
        }

        void DelineDyTime()
        {

        }

        /// <summary>
        /// When more than one step length has accumulated, advances the decline step and forces a
        /// recompute; time past the step is discarded.
        /// </summary>
        void DelineUpdate(float fElpaseTime)
        {
            if (m_delineType != 0 && m_delinebegin)
            {

                m_delineteptime += fElpaseTime;


                if (m_delineteptime > m_delinepertime)
                {
                    m_delinetemValue++;
                    Context.DynamicData.ForceUpdateDecorate((int)m_eAttributeType);
                    m_delineteptime = 0;
                }
            }

        }

        /// <summary>
        /// Type 1 scales linearly: 5 steps, step 3, value 100 gives 100 - 100*3/5 = 40, reaching 0
        /// at step 5. A step count of 0 or less is replaced by 1 before dividing.
        /// </summary>
        int DelineChangeValue(int fval)
        {

            int delineValue = fval;
            if (m_delineType != 0)
            {
                if (m_delineType == 2)
                {
                    return delineValue;
                }

                if (m_delineType == 1)
                {
                    m_delinetemValue = (m_delinetemValue > m_delineNum) ? m_delineNum : m_delinetemValue;
                    m_delineNum = (m_delineNum > 0) ? m_delineNum : 1;

                    delineValue = (int)(delineValue - delineValue * m_delinetemValue / m_delineNum);
                    return delineValue;
                }
            }

            return delineValue;
        }

        #endregion

    }

}
