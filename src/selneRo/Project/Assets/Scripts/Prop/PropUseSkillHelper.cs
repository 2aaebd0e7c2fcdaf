/*
 * Decides whether a battle-effect item can fire its skill, and fires it. RequestUseSkill and
 * CanUseskill both resolve the attribute modifier, require the MBET_CHANGEBATTLEEFFECT_2 effect
 * type, read the cooldown from the actor's owner and load level 1 of the skill named by
 * ModifyTypeValue. The first plays and invokes the skill; the second only reports why it could
 * not. AfterUseSKill hands the modifier ID to the owner's battle effect data. CanUseEquipSKill
 * consults a Lua script and the main hero's abnormal states, and ServerNotifyUseProp uses a bag
 * slot's prop when the server reports it.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;

using xGameEngine.DataComponet;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.ConcreteCharactor.BattleEffect;
using xGameUtility.Helper;




using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;

namespace selneRo.Project.Assets.Scripts.Prop
{
    public class PropUseSkillHelper
    {
        /// <summary>
        /// CanUseskill never returns NoSkill or NoItem; its other outcomes are the remaining six
        /// values.
        /// </summary>
        public enum UseSkillCheck
        {
            CanUse,
            NoTarget,
            NoSkill,
            WrongTargetType,
            DistanceNotEnough,
            NoItem,
            CDing,
            Default_Error,
        }

        /// <summary>
        /// Lua state for the BkbEquip package, loaded on the first CanUseEquipSKill call and then
        /// shared by later calls; if loading yields null, it is tried again on the next call.
        /// </summary>
        static xGameLuaMgr m_state = null;
        /// <summary>
        /// Returns false, with no effect played, at the first failed check. The cooldown is read
        /// from the owner found by actor.OwnerID, not from the actor, and the skill is always taken
        /// at level 1.
        /// </summary>
        public static bool RequestUseSkill(int ModID, DynamicCharactor actor)
        {
            if (actor == null) return false;

            AttributeModifierData pData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ModID);
            if (pData == null) return false;
            if (pData.EffectType != AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.MBET_CHANGEBATTLEEFFECT_2) return false;

            DynamicCharactor pMaster = DynamicCharactorMgr.GetInstance().FindCharactor(actor.OwnerID);
            if (pMaster == null || pMaster.BEffectData == null) return false;

            HeroBattleEffectModel effectmodel = pMaster.BEffectData.GetEffectModelByID(ModID);
            // A missing effect model does not block use; only a positive CD does.
            if (effectmodel != null && effectmodel.CD > 0) return false;

            // The actor is the raiser and the first target, and both the origin and the target
            // location are its own position.
            SkillParam skillParam = SkillParam.AutoCreate();
            skillParam.loc = actor.transform.position;
            skillParam.Targetloc = actor.transform.position;
            skillParam.raiser = actor;
            skillParam.listTarget.Add(actor);

            SkillModel pSkillModel = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(pData.ModifyTypeValue);
            SkillLevel pSkillLevelData = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(pData.ModifyTypeValue, 1);

            if (pSkillModel == null)
            {
                DevDebug.LogError(string.Format("skill {0} find model failed", pData.ModifyTypeValue));
                return false;
            }

            if (pSkillLevelData == null)
            {
                DevDebug.LogError(string.Format("skill {0} find model level {1} failed", pData.ModifyTypeValue, 1));
                return false;
            }

            // Select-type skills also need a live current enemy, which is added as the second
            // target. Unlike CanUseskill, this path makes no role type or distance check and tests
            // the enemy for null instead of calling CharactorHelper.IsValid.
            if (pSkillModel.OprationType == SkillModelDefine.ESkillOperationType.SOT_SELECT)
            {
                if (actor.CurrentEnemy == null || actor.CurrentEnemy.Alive.Value == false)
                {
                    DevDebug.LogError(string.Format("skill {0}  NO TARGET", pData.ModifyTypeValue));
                    return false;
                }
                skillParam.listTarget.Add(actor.CurrentEnemy);

            }

            UseHeroSkillHelper.PlaySkillEffect(actor.transform, pSkillModel, skillParam);
            UseHeroSkillHelper.InvokeSkillEffect(pSkillLevelData, skillParam);

            // AfterUseSKill is not called here; that step is separate.
            return true;
        }

        /// <summary>
        /// Runs the same checks in the same order as RequestUseSkill but returns the first failing
        /// reason instead of firing. For example, if the owner's effect model for ModID has CD 3,
        /// the result is CDing before any skill data is looked up.
        /// </summary>
        public static UseSkillCheck CanUseskill(int ModID, DynamicCharactor actor)
        {
            if (actor == null) return UseSkillCheck.Default_Error;

            AttributeModifierData pData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ModID);
            if (pData == null) return UseSkillCheck.Default_Error;
            if (pData.EffectType != AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.MBET_CHANGEBATTLEEFFECT_2) return UseSkillCheck.Default_Error;

            DynamicCharactor pMaster = DynamicCharactorMgr.GetInstance().FindCharactor(actor.OwnerID);
            if (pMaster == null || pMaster.BEffectData == null) return UseSkillCheck.Default_Error;

            HeroBattleEffectModel effectmodel = pMaster.BEffectData.GetEffectModelByID(ModID);
            if (effectmodel != null && effectmodel.CD > 0) return UseSkillCheck.CDing;

            SkillModel pSkillModel = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(pData.ModifyTypeValue);
            SkillLevel pSkillLevelData = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(pData.ModifyTypeValue, 1);
            if (pSkillModel == null)
            {
                DevDebug.LogError(string.Format("skill {0} find model failed", pData.ModifyTypeValue));
                return UseSkillCheck.Default_Error;
            }
            if (pSkillLevelData == null)
            {
                DevDebug.LogError(string.Format("skill {0} find model level {1} failed", pData.ModifyTypeValue, 1));
                return UseSkillCheck.Default_Error;
            }

            if (pSkillModel.OprationType == SkillModelDefine.ESkillOperationType.SOT_SELECT)
            {
                if (CharactorHelper.IsValid(actor.CurrentEnemy) == false || actor.CurrentEnemy.Alive.Value == false)
                {
                    DevDebug.LogError(string.Format("skill {0}  NO TARGET", pData.ModifyTypeValue));
                    return UseSkillCheck.NoTarget;
                }

                // The enemy's role type must match the skill's EnemyTagetMask.
                if (false == UseHeroSkillHelper.CheckAffectRoleType(actor.CurrentEnemy.staticData.RoleType, pSkillModel.EnemyTagetMask))
                {
                    return UseSkillCheck.WrongTargetType;
                }

                // Passes both positions with each collider radius and compares the result against
                // the level 1 MaxDistance.
                if (false == xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus,
                    actor.CurrentEnemy.transform.position, actor.CurrentEnemy.colliderRaidus, pSkillLevelData.MaxDistance))
                {
                    return UseSkillCheck.DistanceNotEnough;
                }
            }
            return UseSkillCheck.CanUse;
        }

        /// <summary>
        /// Passes ModID to the owner's BEffectData.AfterUseItem. It returns quietly when the
        /// raiser, its owner or that data is missing.
        /// </summary>
        public static void AfterUseSKill(int ModID, DynamicCharactor rasier)
        {
            if (rasier == null) return;

            DynamicCharactor pMaster = DynamicCharactorMgr.GetInstance().FindCharactor(rasier.OwnerID);
            if (pMaster == null) return;
            if (pMaster.BEffectData == null) return;
            pMaster.BEffectData.AfterUseItem(ModID);
        }

        /// <summary>
        /// True only when the Lua global IsCanUseByControl, with prop.ID pushed, leaves 1 at stack
        /// index 1, and the main hero has none of four blocking abnormal states. Any exception from
        /// the Lua calls is logged and leaves the result false.
        /// </summary>
        public static bool CanUseEquipSKill(AbstractProp prop)
        {
            int mainID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            bool ret = false;

            if (m_state == null)
            {
                m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("BkbEquip", string.Empty);
            }

            if (m_state == null) return false;

            try
            {
                m_state.GetGlobal("IsCanUseByControl");
                m_state.PushInteger(prop.ID);
                ret = m_state.ToInteger(1) == 1 ? true : false ;
                m_state.Pop(1);
            }
            catch (System.Exception ex)
            {
                Debug.LogError(string.Format("Fail to get GetIntelligentSkill data : {0}", ex));
            }

            if (ret)
            {
                // Catch, sprint, hit-fly and hit-back on the main hero each block use, even when
                // the script allows it.
                if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(mainID, AbnormalActionDefine.AbnormalType.ABL_CATCH) ||
                    TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(mainID, AbnormalActionDefine.AbnormalType.ABL_SPRINT) ||
                    TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(mainID, AbnormalActionDefine.AbnormalType.ABL_HITFLY) ||
                    TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(mainID, AbnormalActionDefine.AbnormalType.ABL_HITBACK)
                    )
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// targetID names the using character. The bag is found by that character's OwnerID and by
        /// type cast to BattleBagType. Nothing happens when the character, the bag or the slot's
        /// prop is missing.
        /// </summary>
        public static void ServerNotifyUseProp(int targetID, int bagId, int index, int type)
        {
            DynamicCharactor rasier = DynamicCharactorMgr.GetInstance().FindCharactor(targetID);
            if (rasier == null) return;

            PlayerBag bag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(rasier.OwnerID, (BattleBagType)type);

            if (bag == null) return;
            if (bag.getSlot(index).PropItem == null) return;

            bag.getSlot(index).PropItem.Use(rasier, bag.getSlot(index));
        }
    }
}
