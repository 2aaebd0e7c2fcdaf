/*
 * Tracks one battle-effect slot: its effect ID, remaining cooldown, effect type and source bag
 * slot. Setting ID looks up an attribute-modifier record and, when that record's skill and level 1
 * data exist, derives MaxCD. Setting EType to Effect_Boss reads MaxReleaseDis for the current ID,
 * so ID must be set before EType. Update counts the cooldown down, UseEffect restarts it, and
 * UseBossEffect casts the skill, or requests it in PVP, and then empties the slot through Reset.
 * Listeners registered with AddChangeListener receive the ID from UseEffect and from the ID
 * setter.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using xGameData.FX;
using xGameData.Skill;
using xGameEngine.DataComponet;
using xGameEngine.FX;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameUtility;
using UnityEngine.Events;

namespace selneRo.GameLogic.ConcreteCharactor.BattleEffect
{
    public class HeroBattleEffectModel : IDisposable
    {
        int m_ID = 0;
        int m_Index = -1;
        /// <summary>
        /// Remaining cooldown in seconds. Update lowers it and does not clamp it, so it can end
        /// slightly below zero.
        /// </summary>
        float m_CD = 0.0f;

        /// <summary>
        /// Only written when EType is set to Effect_Boss and level 1 data exists for m_ID.
        /// </summary>
        public float MaxReleaseDis = 0.0f;
        /// <summary>
        /// Cooldown length in seconds, derived in the ID setter from CDTime in milliseconds.
        /// </summary>
        public float MaxCD = 0.0f;
        BATTLEEFFECTTYPE m_Type;
        PlayerBagSlot m_slot = null;


        public int CreateID = 0;
        /// <summary>
        /// Multicast delegate built up by AddChangeListener and called with an effect ID.
        /// </summary>
        UnityEngine.Events.UnityAction<int> m_ChangedCallback;

        /// <summary> 用大招 </summary>
        public void UseEffect()
        {
            // Restarts the countdown from the full cooldown, then passes the current ID to the
            // listeners.
            CD = MaxCD;

            if(null != m_ChangedCallback)
            {
                m_ChangedCallback(m_ID);
            }
        }

        public bool UseBossEffect(DynamicCharactor actor)
        {
            // An invalid actor returns false before anything changes, so the slot keeps its
            // effect.
            if (!selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(actor))
            {
                return false;
            }

            // The actor is the raiser and the first target, and both positions start at the
            // actor's position.
            Project.Assets.Scripts.DataManager.SkillParam skillparam = SkillParam.AutoCreate();
            skillparam.loc = actor.transform.position;
            skillparam.Targetloc = actor.transform.position;
            skillparam.raiser = actor;
            skillparam.listTarget.Add(actor);

            // Only for this ID, and only when the strategy supplies the function, is the target
            // location replaced by the function's result.
            if (ID == 47057)
            {
                if(null != CombatStrategy.GetInstance().getPosNotInFogWallFunc)
                {
                    skillparam.Targetloc = CombatStrategy.GetInstance().getPosNotInFogWallFunc(skillparam.Targetloc);
                }
            }

            // This looks the skill up by ID directly, while the ID setter goes through the
            // modifier record's ModifyTypeValue. The level is always 1.
            SkillModel model = Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillModel(ID, -1);
            SkillLevel skillLel = Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillLevelModel(ID, 1);

            // Missing skill or level data returns false and leaves the slot filled.
            if (null == model)
                return false;

            if (null == skillLel)
                return false;

            // In PVP only a request goes to the server and no effect plays here. A failed request
            // returns false and leaves the slot filled.
            if(Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                if(!UseHeroSkillHelper.RequestUseBossSkill(ID, skillparam))
                {
                    return false;
                }
            }
            else
            {
                // A LockTarget skill needs a living current enemy, which is appended after the
                // actor, so listTarget holds the actor first and then the enemy.
                if (model.OprationType == SkillModelDefine.ESkillOperationType.LockTarget)
                {
                    if (null == actor.CurrentEnemy || !actor.CurrentEnemy.Alive.Value)
                        return false;

                    skillparam.listTarget.Add(actor.CurrentEnemy);
                }

                // Plays the skill's visuals on the actor, then applies the level's effects with
                // the same parameters.
                UseHeroSkillHelper.PlaySkillEffect(actor.transform, model, skillparam);
                UseHeroSkillHelper.InvokeSkillEffect(skillLel, skillparam);
            }

            

            // Reset goes through the ID setter with -1, so listeners can also be notified of the
            // emptied slot.
            Reset();
            return true;
        }

        /// <summary>
        /// Only counts down while the cooldown is positive. For example, 0.1 left and a 0.3 frame
        /// leaves -0.2.
        /// </summary>
        public void Update(float fElpaseTime)
        {
            if(m_CD > 0.0f)
            {
                m_CD -= fElpaseTime;
            }
        }

        public void Reset()
        {
            CD = 0.0f;
            ID = -1;
            m_slot = null;
            m_Type = BATTLEEFFECTTYPE.Effect_None;
            m_Index = -1;
        }


        /// <summary>
        /// Clears the same state as Reset but writes the fields directly, so it bypasses the ID
        /// setter and calls no listener.
        /// </summary>
        public void Dispose()
        {
            m_CD = 0.0f;
            m_ID = -1;
            m_slot = null;
            m_Type = BATTLEEFFECTTYPE.Effect_None;
            m_Index = -1;
        }

        public void AddChangeListener(UnityAction<int> callback)
        {
            if (null == m_ChangedCallback)
            {
                m_ChangedCallback = callback;
            }
            else
            {
                // Combine appends the callback, so adding the same callback twice makes it run
                // twice.
                m_ChangedCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Combine(m_ChangedCallback, callback);
            }
        }

        public void RemoveChangeListener(UnityAction<int> callback)
        {
            if (null == m_ChangedCallback)
                return;

            // Delegate.Remove drops the last matching entry and yields null once the final one is
            // removed.
            m_ChangedCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(m_ChangedCallback, callback);
        }

        /// <summary>
        /// Plays each release effect of the skill on the actor, using the actor's team, skin,
        /// attach handler and the current quality setting.
        /// </summary>
        public void PlayBossEffect(DynamicCharactor actor, SkillModel skillModel)
        {
            for (int i = 0; i < skillModel.ReleaseEffect.Count; i++)
            {
                FXParam fxparam = TPoolClass<FXParam>.AutoCreate();
                fxparam.targetTrans = actor.transform;
                fxparam.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                fxparam.onAttachToParent = actor.GetAttachSfxHandler();
                fxparam.teamId = actor.TeamID;
                fxparam.skinId = actor.SkinID;

                float fRet = 1.0f;
                int effectId = skillModel.ReleaseEffect[i];
                FXData fxdata = FXController.GetInstance().GetData(effectId);
                // Effects whose data has a negative PlayTime are skipped.
                if (fxdata.PlayTime < 0)
                    continue;
                FXActor effector = FXController.GetInstance().PlayEffect(effectId, fxparam, out fRet);
            }
        }

        public int Index
        {
            set { m_Index = value; }
            get { return m_Index; }
        }

        public int ID
        {
            get { return m_ID; }
            set
            {
                m_ID = value;
                // The value is treated as an attribute-modifier key, and the modifier's
                // ModifyTypeValue names the skill whose cooldown is used.
                AttributeModifierData data = AttributeModifierDataMgr.GetInstance().GetData(value);
                if(null != data)
                {
                    SkillModel model = selneRo.Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillModel(data.ModifyTypeValue, -1);
                    SkillLevel skillLel = selneRo.Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillLevelModel(data.ModifyTypeValue, 1);

                    // With a modifier record but no skill or level data, the setter returns early
                    // and no listener is called.
                    if (null == model || null == skillLel)
                        return;

                    // For example, a CDTime of 2500 gives a MaxCD of 2.5 seconds.
                    MaxCD = (float)skillLel.CDTime / 1000.0f;
                }
                if(null != m_ChangedCallback)
                {
                    m_ChangedCallback(value);
                }
            }
        }

        public float CD
        {
            get { return m_CD; }
            set
            {
                m_CD = value;
            }
        }

        public BATTLEEFFECTTYPE EType
        {
            set {
                m_Type = value;
                if(BATTLEEFFECTTYPE.Effect_Boss == value)
                {
                    // Reads level 1 data for the already stored m_ID, so the ID must be set first
                    // for the distance to match.
                    SkillLevel skilllel = Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillLevelModel(m_ID, 1);
                    if(null != skilllel)
                    {
                        MaxReleaseDis = skilllel.MaxDistance;
                    }
                }
            }
            get { return m_Type; }
        }

        public PlayerBagSlot Slot
        {
            set { m_slot = value; }
            get { return m_slot; }
        }

    }
}
