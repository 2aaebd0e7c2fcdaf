/*
 * Turns an attribute of a source character into a bonus on an attribute of a target character
 * through a data decorator. Start reads nine params, resolves each character as either the owner
 * or its current enemy, and attaches a decorator built from _addAttackBase to the target's
 * attribute. Once per CD period, Update requests a recompute of that attribute and can zero the
 * source attribute's current value. The decorator is removed on the lasted-time stop, while Update
 * sees STOP, and in Stop. The bonus has no cap.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using xGameEngine.DataComponet;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility.Generic.DataComponet;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff 43号 每间xx秒，把自身x属性转换为自身x属性的xx% 
    /// </summary>
    public class BuffBaseAction43 : DynamicActorBuff
    {
        /// <summary>
        /// Target type 1 is the buff owner and 2 is its current enemy. Otherwise the target is
        /// null, and Start then attaches no decorator.
        /// </summary>
        int m_SourceTargettype = -1;
        /// <summary>
        /// Source attribute ID. A negative value names a max attribute by its absolute value, which
        /// is then read together with its current counterpart.
        /// </summary>
        int m_SourceAttribute = -1;
        /// <summary>
        /// 1 is an amount and 2 a fraction. Paired with m_CurrentAttibutetype it picks the formula
        /// in _addAttackBase; pairs outside 1 and 2 give 0.
        /// </summary>
        int m_SourceAttributetype = -1;
        DynamicCharactor m_Sourcetarget;

        /// <summary>
        /// Uses the same target types as the source: 1 is the owner and 2 the current enemy at
        /// Start.
        /// </summary>
        int m_CurrentTargettype = -1;
        /// <summary>
        /// Attribute on m_Currenttarget that carries the decorator.
        /// </summary>
        int m_CurrentAttibute = -1;
        int m_CurrentAttibutetype = -1;
        DynamicCharactor m_Currenttarget;

        /// <summary>
        /// Seconds since the last forced recompute; reset after each CD period.
        /// </summary>
        float m_fCurCD;

        /// <summary>
        /// Divisor for the source value in every formula.
        /// </summary>
        int m_SourceAttributevalue;
        /// <summary>
        /// Multiplier or divisor for the bonus, depending on the types.
        /// </summary>
        int m_CurrentAttibutevalue;
        /// <summary>
        /// True when param 8 equals 1; the source attribute's current value is then set to 0 each
        /// CD period.
        /// </summary>
        bool m_Reduce;

        /// <summary>
        /// Kept so that Stop and Update remove the same instance that Start attached.
        /// </summary>
        DataValueComponet m_attributedecorator = null;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            // While stopped, this runs on every update but removes the decorator only while the
            // target is alive.
            if (State == BuffState.EBS_STOP)
            {
                
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value && m_attributedecorator != null)
                {
                    m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
                }
                return;
            }
            m_fCurLastTime += fElpaseTime;
            // With a null decorator, the lasted time never ends the buff here; a lasted time of 0
            // or less also means no limit.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime && m_attributedecorator!=null)
            {
                State = BuffState.EBS_STOP;
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value)
                {
                    m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
                }
                base.Update(fElpaseTime);
                return;
            }
            m_fCurCD += fElpaseTime;
            // The timer returns to 0 after each period even if the target is dead; a CD of 0 makes
            // this run every frame.
            if (m_fCurCD >= m_param.fCDTime)
            {
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value)
                {
                    m_Currenttarget.DynamicData.ForceUpdateDecorate(m_CurrentAttibute);
                    // The zeroing follows the recompute request and happens only while the current
                    // target is alive.
                    if (m_Reduce && m_Sourcetarget != null)
                    {
                        m_Sourcetarget.DynamicData.ModifyCurrentValue(m_SourceAttribute,
                            delegate(int iCurrentVale)
                            {
                                return 0;
                            });

                    }
                }
                m_fCurCD = 0f;
            }


        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
            // Params 0 to 8 in order: source target type, attribute, type and divisor, then the
            // same four for the current target, then the reduce flag.
            m_SourceTargettype = Data.GetParam(0);
            m_SourceAttribute = Data.GetParam(1);
            m_SourceAttributetype = Data.GetParam(2);
            m_SourceAttributevalue = Data.GetParam(3);
            m_CurrentTargettype = Data.GetParam(4);
            m_CurrentAttibute = Data.GetParam(5);
            m_CurrentAttibutetype = Data.GetParam(6);
            m_CurrentAttibutevalue = Data.GetParam(7);
            m_Reduce = (Data.GetParam(8) == 1);
            // The enemy is captured once; if there is none, the target stays null from _Reset.
            if (m_SourceTargettype == 1)
            {
                m_Sourcetarget = Context;
            }
            else if (m_SourceTargettype == 2)
            {
                if (Context.CurrentEnemy != null)
                {
                    m_Sourcetarget = Context.CurrentEnemy;
                }
            }
            if (m_CurrentTargettype == 1)
            {
                m_Currenttarget = Context;
            }
            else if (m_CurrentTargettype == 2)
            {
                if (Context.CurrentEnemy != null)
                {
                    m_Currenttarget = Context.CurrentEnemy;
                }
            }


            // Built even when no target was found.
            m_attributedecorator = DataValueComponet.AutoCreate(_addAttackBase, 0, 0);

            // A null m_Currenttarget gets no decorator.
            if (m_Currenttarget != null)
            {
                m_Currenttarget.DynamicData.AddDataDecorate(m_CurrentAttibute, m_attributedecorator);
            }

            return true;
        }

        /// <summary>
        /// Stop removes the decorator, as does the Update path that ends with State STOP.
        /// </summary>
        public override void Stop()
        {
            if (m_Currenttarget != null && m_Currenttarget.DynamicData != null && m_attributedecorator != null)
            {
                m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
            }
            _Reset();
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction43();
        }

        /// <summary>
        /// Decorator callback. Only the second argument, the value computed so far, is used, and
        /// any failed read or null target returns 0.
        /// </summary>
        int _addAttackBase(int iBase, int iCalculate, int a)
        {
            float SouresValue = 0;
            float CurrentValue = 0;
            int fValue = 0;

            if (m_Sourcetarget == null || m_Currenttarget == null)
            {
                return 0;
            }

            // A negative ID reads the max attribute and its current counterpart: cure HP max with
            // cure HP, HP max with HP and MP max with MP. Any other ID reads ID -1, and a failed
            // read returns 0.
            if (m_SourceAttribute < 0)
            {
                int SouresValue1 = 0;
                // Takes the absolute value in a local, so the field keeps its negative ID.
                int iSourceAttribute = Mathf.Abs(m_SourceAttribute);
                if (!m_Sourcetarget.DynamicData.GetValue(iSourceAttribute, out SouresValue1))
                {
                    return 0;
                }

                int SourceValue2 = 0;
                int DoubletivityValue = -1;

                if (iSourceAttribute == (int)CharactorAttributeType.ECAT_CUREHPMAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_CUREHP;
                }
                else if (iSourceAttribute == (int)CharactorAttributeType.ECAT_HP_MAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_HP;
                }
                else if (iSourceAttribute == (int)CharactorAttributeType.ECAT_MPMAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_MP;
                }

                if (!m_Sourcetarget.DynamicData.GetValue(DoubletivityValue, out SourceValue2))
                {
                    return 0;
                }

                // Type 1 is max minus current, the missing amount: a max of 1000 with 250 left
                // gives 750.
                if (m_SourceAttributetype == 1)
                {
                    SouresValue = (float)SouresValue1 - (float)SourceValue2;
                }
                else if (m_SourceAttributetype == 2)
                {
                    // Type 2 here is current divided by max: current 250 and max 1000 give 0.25.
                    // A max of 0 gives infinity.
                    SouresValue = (float)SourceValue2 / (float)SouresValue1;
                }

            }
            else
            {
                // A positive or zero ID is read as it is, with no fallback for a zero value.
                if (m_Sourcetarget == null || m_Currenttarget == null)
                {
                    return 0;
                }
                int targetValue = 0;
                if (!m_Sourcetarget.DynamicData.GetValue(m_SourceAttribute, out targetValue))
                {
                    return 0;
                }
                SouresValue = targetValue;
            }

            // "Current" is the value of m_CurrentAttibute on the current target reached before
            // this decorator (the second argument); reading it through GetValue would call this
            // decorator again without end.
            CurrentValue = iCalculate;

            // Amount to amount: missing 750, divisor 100 and multiplier 4 give 30.
            if (m_SourceAttributetype == 1 && m_CurrentAttibutetype == 1)
            {
                fValue = (int)(SouresValue / m_SourceAttributevalue * m_CurrentAttibutevalue);
            }
            else if (m_SourceAttributetype == 2 && m_CurrentAttibutetype == 2)
            {
                // Fraction to fraction: 0.25, divisor 1, multiplier 5 and current value 400 give
                // 20.
                fValue = (int)((SouresValue / m_SourceAttributevalue) / m_CurrentAttibutevalue * CurrentValue);
            }
            else if (m_SourceAttributetype == 1 && m_CurrentAttibutetype == 2)
            {
                // Amount to fraction, with the multiplier taken as a percent: 750 / 100 * 10 / 100
                // * 400 = 300.
                fValue = (int)((SouresValue / m_SourceAttributevalue) * m_CurrentAttibutevalue / 100 * CurrentValue);
            }
            else if (m_SourceAttributetype == 2 && m_CurrentAttibutetype == 1)
            {
                // Uses the same formula as the fraction-to-fraction branch, so this result also
                // scales with the current value.
                fValue = (int)((SouresValue / m_SourceAttributevalue) / m_CurrentAttibutevalue * CurrentValue);
            }
            // The result is not capped, and the int cast drops any fractional part.
            return fValue;

        }

        /// <summary>
        /// Clears the targets and timers; the type and value fields keep their last params.
        /// </summary>
        void _Reset()
        {
            m_Sourcetarget = null;
            m_Currenttarget = null;
            m_fCurLastTime = 0f;
            m_fCurCD = 0f;
        }
        /// <summary>
        /// Clears only the timers; the decorator stays attached to the same target.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fCurCD = 0f;
        }
    }
}
