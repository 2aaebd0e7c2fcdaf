/*
 * Converts one attribute of a source character into a bonus on an attribute of a target character,
 * applied as a data decorator. Start reads ten params, picks each of the two characters as either
 * the owner or its current enemy, and attaches a decorator built from _addAttackBase to the
 * target's attribute. Once per CD period, Update forces the decorated attribute to recompute. When
 * reduce is set, it then zeroes the source attribute's current value. The decorator is removed
 * when the lasted time runs out, whenever Update sees the STOP state, and in Stop.
 */
using System;
using System.Linq;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using xGameEngine.DataComponet;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Charactor;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility.Generic.DataComponet;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff 42号  每间xx秒，把自身x属性转换为自身x属性的xx%
    /// </summary>
    public class BuffBaseAction42 : DynamicActorBuff
    {
        /// <summary>
        /// Target types: 1 is the owner and 2 is the owner's current enemy at Start. Other values,
        /// or no enemy, leave the target null.
        /// </summary>
        int m_SourceTargettype = -1;
        /// <summary>
        /// Attribute ID read on the source. A negative value names a max attribute by its absolute
        /// value and switches _addAttackBase to the missing-amount modes.
        /// </summary>
        int m_SourceAttribute = -1;
        /// <summary>
        /// 1 means an amount and 2 a fraction. Together with m_CurrentAttibutetype it picks one of
        /// four formulas in _addAttackBase; any other pair gives a bonus of 0.
        /// </summary>
        int m_SourceAttributetype = -1;
        DynamicCharactor m_Sourcetarget;

        int m_CurrentTargettype = -1;
        int m_CurrentAttibute = -1;
        int m_CurrentAttibutetype = -1;
        DynamicCharactor m_Currenttarget;

        float m_fCurCD;

        /// <summary>
        /// Divisor applied to the source value in every formula.
        /// </summary>
        int m_SourceAttributevalue;
        /// <summary>
        /// Multiplier or divisor for the bonus, depending on the type pair.
        /// </summary>
        int m_CurrentAttibutevalue;
        /// <summary>
        /// True when param 8 equals 1; the source attribute's current value is then zeroed each CD
        /// period.
        /// </summary>
        bool m_Reduce;
        /// <summary>
        /// Upper limit on the bonus; 0 or below means no limit.
        /// </summary>
        int m_MaxChangeValue;

        /// <summary>
        /// Created once per Start and kept so the same instance can later be removed from the
        /// target.
        /// </summary>
        DataValueComponet m_attributedecorator = null;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            // While stopped, removal runs on every update, but only while the target is alive.
            if (State == BuffState.EBS_STOP)
            {
                
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value && m_attributedecorator != null)
                {
                    m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
                }
                return;
            }
            m_fCurLastTime += fElpaseTime;
            // A lasted time of 0 or less means the bonus stays until Stop.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value && m_attributedecorator != null)
                {
                    m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
                }
                base.Update(fElpaseTime);
                return;
            }
            m_fCurCD += fElpaseTime;
            // Once the CD period is reached, the timer goes back to 0 whether or not the target is
            // alive, so a CD of 0 makes this run every frame.
            if (m_fCurCD >= m_param.fCDTime)
            {
                if (m_Currenttarget != null && m_Currenttarget.Alive.Value)
                {
                    // Requests the recompute first, then zeroes the source. The source is zeroed
                    // only while the current target is alive.
                    m_Currenttarget.DynamicData.ForceUpdateDecorate(m_CurrentAttibute);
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
            // Clears both targets and both timers before the new params are read.
            _Reset();
            m_SourceTargettype = Data.GetParam(0);
            m_SourceAttribute = Data.GetParam(1);
            m_SourceAttributetype = Data.GetParam(2);
            m_SourceAttributevalue = Data.GetParam(3);
            m_CurrentTargettype = Data.GetParam(4);
            m_CurrentAttibute = Data.GetParam(5);
            m_CurrentAttibutetype = Data.GetParam(6);
            m_CurrentAttibutevalue = Data.GetParam(7);
            m_Reduce = (Data.GetParam(8) == 1);
            m_MaxChangeValue = Data.GetParam(9);
            // The current enemy is read only once here, so a later change of enemy does not move
            // the decorator.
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


            // Built even when m_Currenttarget is null, in which case it is never attached.
            m_attributedecorator = DataValueComponet.AutoCreate(_addAttackBase, 0, 0);

            if (m_Currenttarget != null)
            {
                m_Currenttarget.DynamicData.AddDataDecorate(m_CurrentAttibute, m_attributedecorator);
            }

            return true;
        }
        public override void Stop()
        {
            // Removes the decorator whether or not the target is alive, unlike the removals in
            // Update.
            if (m_Currenttarget!=null && m_Currenttarget.DynamicData != null)
            {
                m_Currenttarget.DynamicData.RemoveDataDecorate(m_CurrentAttibute, m_attributedecorator);
            }
            _Reset();
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction42();
        }

        /// <summary>
        /// Decorator callback returning the bonus added to the current attribute, or 0 when a
        /// target is invalid or a read fails. Only the second parameter, the current attribute's
        /// value so far, is used.
        /// </summary>
        int _addAttackBase(int iBase, int iCalculate, int a)
        {
            float SouresValue = 0;
            float CurrentValue = 0;

            int SouresValue1 = 0;


            int fValue = 0;


            // CharactorHelper.IsValid is checked on both characters before any read; if either
            // fails, the result is 0.
            if (!CharactorHelper.IsValid(m_Sourcetarget) || !CharactorHelper.IsValid(m_Currenttarget))
            {
                return 0;
            }


            // The second read uses the current counterpart of the max attribute: cure HP max pairs
            // with cure HP, HP max with HP and MP max with MP. Any other ID reads ID -1, and a
            // failed read returns 0.
            if (m_SourceAttribute < 0)
            {
               
                SouresValue1 = 0;
                int SourceAttributeID = Mathf.Abs(m_SourceAttribute);
                if (!m_Sourcetarget.DynamicData.GetValue(SourceAttributeID, out SouresValue1))
                {
                    return 0;
                }

                int SourceValue2 = 0;
                int DoubletivityValue = -1;

                if (SourceAttributeID == (int)CharactorAttributeType.ECAT_CUREHPMAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_CUREHP;
                }
                else if (SourceAttributeID == (int)CharactorAttributeType.ECAT_HP_MAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_HP;
                }
                else if (SourceAttributeID == (int)CharactorAttributeType.ECAT_MPMAX)
                {
                    DoubletivityValue = (int)CharactorAttributeType.ECAT_MP;
                }

                if (!m_Sourcetarget.DynamicData.GetValue(DoubletivityValue, out SourceValue2))
                {
                    return 0;
                }

                if (m_SourceAttributetype == 1)
                {
                    // Type 1 is max minus current, the missing amount. Type 2 is the missing
                    // fraction: HP 300 of max 1000 gives 1 - 300/1000 = 0.7.
                    SouresValue = (float)SouresValue1 - (float)SourceValue2;
                }
                else if (m_SourceAttributetype == 2)
                {
                    SouresValue = 1 - (float)SourceValue2 / (float)SouresValue1;
                }

            }
            else
            {
                if (m_Sourcetarget == null || m_Currenttarget == null)
                {
                    return 0;
                }
                int targetValue = 0;
                if (!m_Sourcetarget.DynamicData.GetValue(m_SourceAttribute, out targetValue))
                {
                    return 0;
                }

                // An attack range of 0 falls back to the source's static attack range.
                if (m_SourceAttribute == (int)CharactorAttributeType.ECAT_ATTACKRANGE)
                {
                    if (targetValue == 0)
                    {
                        targetValue = (int)m_Sourcetarget.staticData.AttackRange;
                    }
                }

                SouresValue = targetValue;
            }
     
            // The current attribute's value is the one on m_Currenttarget reached before this
            // decorator (the second argument); reading it through GetValue would call this
            // decorator again without end when the source is the current target.
            CurrentValue = iCalculate;
            if (m_SourceAttributetype == 1 && m_CurrentAttibutetype == 1)
            {
                // Amount to amount: source value / divisor * multiplier. Missing HP 200, divisor
                // 100 and multiplier 5 give 10.
                fValue = (int)(SouresValue / m_SourceAttributevalue * m_CurrentAttibutevalue);
            }
            else if (m_SourceAttributetype == 2 && m_CurrentAttibutetype == 2)
            {
                // Fraction to fraction: a fraction of 0.7, divisor 1, multiplier 2 and current
                // value 500 give 0.7 / 1 / 2 * 500 = 175.
                fValue = (int)((SouresValue / m_SourceAttributevalue) / m_CurrentAttibutevalue * CurrentValue);
            }
            else if (m_SourceAttributetype == 1 && m_CurrentAttibutetype == 2)
            {
                // Amount to fraction, with the multiplier taken as a percent of the current value:
                // 200 / 100 * 10 / 100 * 500 = 100.
                fValue = (int)((SouresValue / m_SourceAttributevalue) * m_CurrentAttibutevalue / 100 * CurrentValue);
            }
            else if (m_SourceAttributetype == 2 && m_CurrentAttibutetype == 1)
            {
                // Fraction to amount, scaled by 100: a fraction of 0.7, divisor 1 and multiplier 2
                // give 140.
                fValue = (int)((SouresValue / m_SourceAttributevalue) * m_CurrentAttibutevalue*100);
            }
            // With a cap of 120, a computed 140 becomes 120; negative results pass through
            // unchanged.
            if (m_MaxChangeValue > 0)
            {
                fValue = Mathf.Min(fValue, m_MaxChangeValue);
            }
            return fValue;


        }

        /// <summary>
        /// Clears the targets and timers; the type, attribute and value fields keep their last
        /// params.
        /// </summary>
        void _Reset()
        {
            m_Sourcetarget = null;
            m_Currenttarget = null;
            m_fCurLastTime = 0f;
            m_fCurCD = 0f;
        }
        /// <summary>
        /// Clears only the timers; the targets and the attached decorator stay.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fCurCD = 0f;
        }
    }
}
