/*
 * Builds and resets the attribute containers and state flags of dynamic characters.
 * CreateDataGroup fills a pooled DecorateDataGroup with ranged values. It adds the HP, MP and XP
 * maxima (2105, 2205, 2303) first, because CreateRangedDecorateData bounds the current values
 * 2101, 2201 and 2301 by the maxima already in the group. It then adds every other attribute in
 * the role's attribute array. ResetActorDataByCombatData overwrites base values from combat data,
 * with map-mode adjustments, and can refill the current values. The state helpers manage 29
 * boolean states, and RequesActorAction raises an action request and reports whether the FSM
 * entered the asked state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using xGameUtility.Generic.DataComponet;
using xGameUtility;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameData.Charactor.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    public class DynamicCharactorDataHelper
    {
        /// <summary>
        /// Key 0 holds the attack skill ID, and keys 1 onward hold the extra data values in the
        /// order GetKeyExtraDataByFun returns them. The always-true predicate keeps every entry, so
        /// two extra values land at keys 1 and 2.
        /// </summary>
        public static DecorateDataGroup CreateExtraDataGroup(DynamicCharactorData staticData)
        {
            var newDataGroup = xGameUtility.TPoolClass<DecorateDataGroup>.AutoCreate();
            
            int attackSkillId = staticData.AttackSkillID;
            RangedDecoratedData attackSkillValue = RangedDecoratedData.AutoCreate(attackSkillId);
            newDataGroup.AddData(0, attackSkillValue);

            List<int> extraDatas = new List<int>();
            staticData.GetKeyExtraDataByFun((int value) => { return true; }, extraDatas);
            for (int i = 0; i < extraDatas.Count; i++)
            {
                var extraData = RangedDecoratedData.AutoCreate(extraDatas[i]);
                newDataGroup.AddData(1 + i, extraData);
            }

            return newDataGroup;
        }

        public static DecorateDataGroup CreateDataGroup(DynamicCharactorData staticData)
        {
            // Returns null when any of the three required maxima cannot be read or created.
            var newDataGroup = CreateDataGroupImp(staticData);

            return newDataGroup;
        }

        private static DecorateDataGroup CreateDataGroupImp(DynamicCharactorData staticData)
        {
            var newDataGroup = xGameUtility.TPoolClass<DecorateDataGroup>.AutoCreate();

            int result;

            // The three maxima must go in before the loop. CreateRangedDecorateData looks them up
            // in newDataGroup when it builds the current HP, MP and XP values and returns null if
            // one is absent. Failing to read any maximum aborts the whole group.
            if (!staticData.GetData(EACTORDATA.ACTORDATA2105, out result))
                return null;

            var dv = CreateRangedDecorateData(EACTORDATA.ACTORDATA2105, result, newDataGroup);
            if (dv == null)
                return null;

            newDataGroup.AddData((int)EACTORDATA.ACTORDATA2105, dv);

            if (!staticData.GetData(EACTORDATA.ACTORDATA2205, out result))
                return null;

            dv = CreateRangedDecorateData(EACTORDATA.ACTORDATA2205, result, newDataGroup);
            if (dv == null)
                return null;

            newDataGroup.AddData((int)EACTORDATA.ACTORDATA2205, dv);

            if (!staticData.GetData(EACTORDATA.ACTORDATA2303, out result))
                return null;

            dv = CreateRangedDecorateData(EACTORDATA.ACTORDATA2303, result, newDataGroup);
            if (dv == null)
                return null;

            newDataGroup.AddData((int)EACTORDATA.ACTORDATA2303, dv);

            // Most characters use the default attribute list. Soldiers in PVP combat use the PVP
            // soldier list instead.
            var vArray = CharactorDataDefine.EACTORDATA_ARRAY;

            if (staticData.RoleType == EACTORROLETYPE.SOLDIER &&
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().comBatModel ==
                selneRo.Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP)
            {
                vArray = CharactorDataDefine.EACTORDATA_ARRAY_PVP_SOLDIER;
            }

            for (int i = 0; i < vArray.Length; i++)
            {
                var type = vArray[i];

                // Skips keys already present, such as the three maxima if the list contains them,
                // so no attribute is created twice.
                if (newDataGroup.HasData((int)type))
                {
                    continue;
                }
                result = 0;
                // Unlike the maxima, a failed read here does not abort; the attribute is still
                // created from result.
                staticData.GetData(type, out result);
                dv = CreateRangedDecorateData(type, result, newDataGroup);
                // Null comes back only for a current-value attribute whose maximum is missing from
                // the group. That attribute is left out and the loop goes on.
                if (dv == null)
                    continue;

                newDataGroup.AddData((int)type, dv);
            }

            return newDataGroup;
        }

        public static RangedDecoratedData CreateRangedDecorateData(EACTORDATA type, int iBaseValue, DecorateDataGroup dataGroup)
        {
            // With no CharactorDataStrictMgr entry for the type, the allowed range stays 0 to
            // 99999999. An entry replaces both bounds.
            int minVal = 0;
            int maxVal = 99999999;
            CHaractorDataStrict cDataStrict = TSingleton<selneRo.Project.Assets.Scripts.DataManager.CharactorData.CharactorDataStrictMgr>.GetInstance().GetData((int)type);
            if (cDataStrict != null)
            {
                minVal = cDataStrict.MinValue;
                maxVal = cDataStrict.MaxValue;
            }

            switch (type)
            {
                case EACTORDATA.ACTORDATA2101:
                case EACTORDATA.ACTORDATA2201:
                case EACTORDATA.ACTORDATA2301:
                    {
                        // Pairs each current value with its maximum: 2101 with 2105, 2201 with
                        // 2205 and 2301 with 2303.
                        EACTORDATA maxDataName = type;
                        if (maxDataName == EACTORDATA.ACTORDATA2101)
                        {
                            maxDataName = EACTORDATA.ACTORDATA2105;
                        }
                        else if (maxDataName == EACTORDATA.ACTORDATA2201)
                        {
                            maxDataName = EACTORDATA.ACTORDATA2205;
                        }
                        else if (maxDataName == EACTORDATA.ACTORDATA2301)
                        {
                            maxDataName = EACTORDATA.ACTORDATA2303;
                        }
                        var ivm = dataGroup.GetData((int)maxDataName);
                        if (ivm == null)
                        {
                            DevDebug.LogWarning("CreateRangedDecorateData: null for " + maxDataName);
                            return null;
                        }
                        // The maximum's data object from the group is passed to the new ranged
                        // value together with minVal and maxVal.
                        var newDecoratorData = RangedDecoratedData.AutoCreate(iBaseValue, minVal, maxVal, ivm);
                        return newDecoratorData;
                    }
                default:
                    {
                        if (TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.MOBA3V3OBSERVE && type == EACTORDATA.ACTORDATA2451)
                        {
                            // In MOBA3V3OBSERVE the upper bound of 2451 is scaled by MoveSpeedR in
                            // thousandths, truncated to int: MoveSpeedR 1500 with maxVal 800 gives
                            // 1200.
                            maxVal = (int)(TSingleton<LevelInfoManager>.GetInstance().MoveSpeedR / 1000f * maxVal);
                        }
                        var newDecoratorData = RangedDecoratedData.AutoCreate(iBaseValue, minVal, maxVal);
                        return newDecoratorData;
                    }
            }

        }

        /// <summary>
        /// 创建动态角色通用状态
        /// </summary>
        public static List<TSimpleNotifier<bool>> CreatStateGroup()
        {
            // Creates one notifier per state ID from 3001 to 3029, so there are 29 notifiers, all
            // starting true. A list index is the state ID minus 3001.
            List<TSimpleNotifier<bool>> NotifyStateGroup = new List<TSimpleNotifier<bool>>();
            for (int i = 3001; i < 3030; i++)
            {
                NotifyStateGroup.Add(new TSimpleNotifier<bool>(true));
            }
            // Indexes 19, 20, 8, 1 and 22 are states 3020, 3021, 3009, 3002 and 3023, the same
            // five that ResetStateGroup clears. Change both places together so a new and a reset
            // character start alike.
            NotifyStateGroup[19].Value = false;
            NotifyStateGroup[20].Value = false;
            NotifyStateGroup[8].Value = false;
            NotifyStateGroup[1].Value = false;
            NotifyStateGroup[22].Value = false;
            return NotifyStateGroup;
        }
        public static void ResetStateGroup(selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor charactor)
        {
            for (int i = 3001; i < 3030; i++)
            {
                // Sets every state from 3001 to 3029 true, then clears the same five as
                // CreatStateGroup.
                charactor.SetState(i, true);
            }
            charactor.SetState(3020, false);
            charactor.SetState(3021, false);
            charactor.SetState(3009, false);
            charactor.SetState(3002, false);
            charactor.SetState(3023, false);
        }
        
        public static bool ResetActorDataByCombatData(DynamicCharactorCombatData combatData, DecorateDataGroup dataGroup, bool bResetCurrent, EACTORROLETYPE roleType)
        {
            // Throws ArgumentNullException for missing inputs and otherwise always returns true.
            // Base values are all written before the current values are refilled, so the refill
            // reads the new maxima.
            if (combatData == null)
            {
                throw new ArgumentNullException("Need DynamicCharactorCombatData");
            }
            if (dataGroup == null)
            {
                throw new ArgumentNullException("Need ActorData");
            }

            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2551, combatData.ReviveTime);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2105, combatData.HPLimit);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2103, combatData.HPRegen);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2205, combatData.MPLimit);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2203, combatData.MPRegen);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2303, combatData.XPLimit);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2306, combatData.XPRegen);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2401, combatData.AD);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2411, combatData.AP);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2421, combatData.Armor);

            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2431, combatData.SpellBlock);
            // In FIGHT_1V3 and both BOSSENCOURAGE modes, roles other than soldier and hero get 50
            // less base move speed, so 350 becomes 300. In other modes, and for soldiers and
            // heroes, the combat value is used unchanged.
            if ((TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.FIGHT_1V3) ||
                (TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.BOSSENCOURAGE_BUFF) ||
                (TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.BOSSENCOURAGE_ACT))
            {
                if (roleType != EACTORROLETYPE.SOLDIER && roleType != EACTORROLETYPE.HERO)
                {
                    dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2451, combatData.MoveSpeed - 50);
                }
                else
                {
                    dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2451, combatData.MoveSpeed);
                }
            }
            else
            {
                dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2451, combatData.MoveSpeed);
            }
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2461, combatData.HealthStealth);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2481, combatData.ColdDown);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2491, combatData.Toughness);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2471, combatData.SpellVamp);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2501, combatData.CriPro);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2511, combatData.CriDmg);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2621, combatData.APCri);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2631, combatData.APCriDmg);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2521, combatData.ArmorPen);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2524, combatData.ArmorPenRat);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2531, combatData.MagicPen);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2534, combatData.MagicPenRat);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2554, combatData.DeathTimeRat);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2571, combatData.TotalDmgAdd);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2572, combatData.TotalDmgRate);

            // These base values come from no combat data and are set to the same constants on
            // every reset.
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2581, 10000);

            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2714, 0);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2715, 0);
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2716, 100);

            // 2445 is written only at level 1; at other levels its earlier base value stays.
            // AttackStateType 1 forces 1000, observe mode adds AddBaseAttackSpeedR to AtkSpeed,
            // and any other case uses AtkSpeed.
            if (combatData.Level == 1)
            {
                if (DefaultSettingDefine.AttackStateType == 1)
                {
                    dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2445, 1000);
                }
                else if (TSingleton<Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == Assets.Scripts.DataManager.Combat.CombatMapMode.MOBA3V3OBSERVE)
                {
                    dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2445, combatData.AtkSpeed + TSingleton<LevelInfoManager>.GetInstance().AddBaseAttackSpeedR);
                }
                else
                {
                    dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2445, combatData.AtkSpeed);
                }
            }

            // 2441 follows the same three-way choice on every call, but observe mode adds
            // AddAttackSpeedR instead.
            if (DefaultSettingDefine.AttackStateType == 1)
            {
                dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2441, 1000);
            }
            else if (TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.MOBA3V3OBSERVE)
            {
                dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2441, combatData.AtkSpeed + TSingleton<LevelInfoManager>.GetInstance().AddAttackSpeedR);
            }
            else
            {
                dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2441, combatData.AtkSpeed);
            }
            
            dataGroup.ModifyBaseValue((int)EACTORDATA.ACTORDATA2591, 0);

            // Zeroes every integer key from 2990 through 2999 inclusive, which is ten keys,
            // whether or not each is a named attribute.
            for (int i = (int)EACTORDATA.ACTORDATA2990; i <= (int)EACTORDATA.ACTORDATA2999; i++)
            {
                dataGroup.ModifyBaseValue(i, 0);
            }

            // When requested, current HP and MP are set to the maxima read back from the group
            // after this reset, and current XP is set to 0.
            if (bResetCurrent)
            {
                int hpMax;
                dataGroup.GetValue((int)EACTORDATA.ACTORDATA2105, out hpMax);
                dataGroup.ModifyCurrentValue((int)EACTORDATA.ACTORDATA2101, hpMax);
                int mpMax;
                dataGroup.GetValue((int)EACTORDATA.ACTORDATA2205, out mpMax);
                dataGroup.ModifyCurrentValue((int)EACTORDATA.ACTORDATA2201, mpMax);
                dataGroup.ModifyCurrentValue((int)EACTORDATA.ACTORDATA2301, 0);
            }
            return true;
        }

        //使角色执行一个动作
        public static bool RequesActorAction(ConcreteCharactor.DynamicCharactor actor, ChangeActionArgs arg)
        {

            // A null argument or a dead actor returns false before any event is raised.
            if (actor == null || arg == null)
            {
                return false;
            }

            if (!actor.Alive.Value)
            {
                return false;
            }

            // Handlers of this event do the action change. The FSM is checked right after, so the
            // result is true only if its state equals arg.actionStatus once the event returns,
            // which includes an actor already in that state.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor, arg);

            var fsmController = actor.GetController<selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.TCharactorFSMController<selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor>>();

            if (fsmController == null)
            {
                // An actor without this FSM controller reports failure even though the event has
                // already been raised.
                return false;
            }

            return fsmController.CurrentState == arg.actionStatus;
        }

        public static bool IsValid(selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor pp)
        {
            // Counts as valid only when the object, its transform and its staticData are all
            // non-null.
            if (pp != null &&
                pp.transform != null &&
                pp.staticData != null)
            {
                return true;
            }
            return false;
        }

        public static bool IsValid(selneRo.Project.Assets.Scripts.AIObject.AICharactor pp)
        {
            // Same three checks as the DynamicCharactor overload, applied to an AICharactor.
            if (pp != null &&
                pp.transform != null &&
                pp.staticData != null)
            {
                return true;
            }
            return false;
        }
    }
}
