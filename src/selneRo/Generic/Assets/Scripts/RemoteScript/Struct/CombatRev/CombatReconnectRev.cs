/*
 * Applies a server reconnect snapshot of a battle to the client scene. Read parses a combat header
 * and then three lists, each prefixed by a short count: teams, units and pickup boxes, keyed by ID
 * in the fields below. Invoke uses what Read stored, so Read must run first. Invoke marks the
 * level as reconnecting and, once battle init has reached 100, applies the data in a fixed order:
 * team kill statistics, then soldiers, then boxes. The soldier and box passes first remove local
 * objects that the snapshot does not list, then spawn or overwrite those it does. ProcessSynHero
 * applies the same kind of overwrite to hero entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.GameLogic.ItemUnit;
using UnityObject = UnityEngine.Object;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using xGameEngine.Charactor;
using xGameData;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatReconnectRev : AutoIReceriver<CombatReconnectRev>, IReceriver
    {
        /// <summary>
        /// Team records by TeamId, rebuilt on every Read; ProcessCombat copies their kill counts
        /// into team statistics.
        /// </summary>
        private Dictionary<int, TeamInfo> teamInfos = new Dictionary<int, TeamInfo>();
        /// <summary>
        /// Unit records by unit instance ID, rebuilt on every Read. Each entry is parsed as a
        /// SoliderUnitInfo but stored under its UnitInfo base type.
        /// </summary>
        private Dictionary<int, UnitInfo> unitInfos = new Dictionary<int, UnitInfo>();
        /// <summary>
        /// Pickup box records by mIntanceID, rebuilt on every Read; ProcessSynBoxs uses them to
        /// decide which item units to keep, remove or create.
        /// </summary>
        private Dictionary<int, PickUpBoxUnit> BoxInfos = new Dictionary<int, PickUpBoxUnit>();
        private ReconnCombatInfo combatInfo;
        private static TCalulatorI1 alg;
        public CombatReconnectRev()
        {
        }


        #region IReceriver 成员
        public bool Read(BaseStructRev mRev)
        {
            combatInfo = null;
            // The header is parsed before the three lists because the stream holds them in this
            // order: header, teams, units, boxes.
            combatInfo = new ReconnCombatInfo(mRev);

            int intRevCount;

            int reconnect_Team_Count = mRev.ReadShort();
            // The dictionaries are cleared before filling, so entries from an earlier snapshot
            // never survive into this one.
            teamInfos.Clear();
            for (intRevCount = 0; intRevCount < reconnect_Team_Count; intRevCount++)
            {
                // Each record is constructed, which consumes its bytes, before the duplicate
                // check. With count 3 and IDs 5, 7, 5, all three records are read so the stream
                // stays aligned, and the dictionary keeps the first 5 and 7.
                TeamInfo tRecordInfo = new TeamInfo(mRev);
                if (teamInfos.ContainsKey(tRecordInfo.TeamId))
                {
                    continue;
                }
                teamInfos.Add(tRecordInfo.TeamId, tRecordInfo);
            }

            unitInfos.Clear();
            reconnect_Team_Count = mRev.ReadShort();
            for (intRevCount = 0; intRevCount < reconnect_Team_Count; intRevCount++)
            {
                // Every unit record is parsed with the SoliderUnitInfo layout. Duplicates are read
                // and then dropped in the same first-wins way as teams.
                SoliderUnitInfo tRecordInfo = new SoliderUnitInfo(mRev);
                if (unitInfos.ContainsKey(tRecordInfo.Id))
                {
                    continue;
                }
                unitInfos.Add(tRecordInfo.Id, tRecordInfo);
            }

            BoxInfos.Clear();
            reconnect_Team_Count = mRev.ReadShort();
            for (intRevCount = 0; intRevCount < reconnect_Team_Count; intRevCount++)
            {
                // Boxes follow the same rule: the record is always read, and only the first record
                // with a given mIntanceID is kept.
                PickUpBoxUnit tRecordInfo = new PickUpBoxUnit(mRev);
                if (BoxInfos.ContainsKey(tRecordInfo.mIntanceID))
                {
                    continue;
                }
                BoxInfos.Add(tRecordInfo.mIntanceID, tRecordInfo);
            }

            return true;
        }

        public void Invoke()
        {
            // The reconnect flag is set even when init is not yet complete and nothing else is
            // applied here. The parsed data stays available through TeamInfos, UnitInfos and
            // CombatInfo.
            LevelInfoManager.GetInstance().IsReconnect = true;
            // The scene objects are touched only once battle init has reached 100. Below that,
            // this call applies nothing.
            if (LevelInfoManager.GetInstance().m_BattleInitRate.Value >= 100)
            {
                ProcessCombat();
                ProcessSynSolider();
                ProcessSynBoxs();
            }
        }

        public bool ShouldInvoke()
        {
            // Every received reconnect message is passed on to Invoke.
            return true;
        }

        public Dictionary<int, TeamInfo> TeamInfos
        {
            get { return teamInfos; }
        }

        public Dictionary<int, UnitInfo> UnitInfos
        {
            get { return unitInfos; }
        }
        #endregion

        /// <summary>
        /// Restores heroes from the snapshot. It takes only entries that cast to HeroUnitInfo and
        /// have Type 0. It spawns any missing hero, then overwrites action, position, stats, level,
        /// skills, bag slots, item cooldowns, instant effects, buffs, death state and player
        /// statistics.
        /// </summary>
        void ProcessSynHero()
        {
            foreach (KeyValuePair<int, UnitInfo> kvp in unitInfos)
            {
                HeroUnitInfo tUnitState = kvp.Value as HeroUnitInfo;
                if (tUnitState == null)
                {
                    continue;
                }

                if (tUnitState.Type == 0)
                {
                    //these code for hero
                    DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(tUnitState.Id);
                    if (charactor == null)
                    {
                        // A missing hero is spawned with fixed spawn point arguments 1 and 1, plus
                        // its team and depot role ID.
                        charactor = CharactorHelper.OnServerNotifySpawnRole(tUnitState.Id, tUnitState.RoleId, 1, 1, tUnitState.TeamId, tUnitState.DepotRoleId);
                    }

                    //action
                    ActorActionStatus actionStatus = (ActorActionStatus)tUnitState.Status;
                    DynamicCharactor enemyChactor = DynamicCharactorMgr.GetInstance().FindCharactor(tUnitState.Target);
                    // The enemy lookup can return null when the target is unknown, and that result
                    // is passed through unchanged.
                    charactor.ChangeCurrentEnemy(enemyChactor, true);

                    ChangeActionArgs changeActionArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                    // A dead hero is sent action status 0 rather than the dead status, except for
                    // role ID 41901. The death itself is applied further down through
                    // OnServerNotifyDead.
                    if (actionStatus == ActorActionStatus.AS_DEAD && charactor.staticData.RoleID != 41901)
                    {
                        changeActionArgs.actionStatus = 0;
                    }
                    else
                    {
                        changeActionArgs.actionStatus = (int)actionStatus;
                    }

                    changeActionArgs.source = RequestSource.RS_SERVER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeActionArgs);

                    //position
                    Vector3 NewPosistion = new Vector3((float)tUnitState.X, (float)tUnitState.Y, (float)tUnitState.Z);
                    charactor.transform.position = NewPosistion;

                    // A hero that has HP on the server but is not alive locally gets a respawn
                    // event after it has been moved to the snapshot position.
                    if (tUnitState.Hp > 0 && charactor.Alive.Value == false)
                    {
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, charactor, null);
                    }

                    //datas
                    DecorateDataGroup dynamicData = charactor.DynamicData;
                    if (dynamicData != null)
                    {
                        // Each delegate ignores the current value and returns the server value, so
                        // these calls overwrite HP, max HP, max MP, EXP and money outright.
                        dynamicData.ModifyCurrentValue((short)EHeroDataType.CurrentHP, delegate(int iCurrent)
                        {
                            return tUnitState.Hp;
                        });

                        dynamicData.ModifyCurrentValue((short)EHeroDataType.HPMax, delegate(int iCurrent)
                        { 
                            return tUnitState.HpMax;
                        });

                        dynamicData.ModifyCurrentValue((short)EHeroDataType.MPMax, delegate(int iCurrent)
                        { 
                            return tUnitState.MpMax;
                        });

                        dynamicData.ModifyCurrentValue((short)EHeroDataType.EXP, delegate(int iCurrent)
                        {
                            return tUnitState.Exp;
                        });

                        dynamicData.ModifyCurrentValue((short)EHeroDataType.Money, delegate(int iCurrent)
                        {
                            return tUnitState.Money;
                        });

                        //grade
                        int i = 0;
                        int iMax = 50;
                        // The level is raised one step at a time while the snapshot EXP is at or
                        // above CombateData.EXP, with at most 50 steps. If that threshold does not
                        // grow as the level rises, the loop stops after exactly 50 increments.
                        while (tUnitState.Exp >= charactor.CombateData.EXP && i < iMax)
                        {
                            ++i;
                            charactor.DynamicData.ModifyCurrentValue((short)EHeroDataType.Level, delegate(int currentValue) { return currentValue + 1; });
                        }
                    }

                    //skill
                    charactor.SkillPoint.Value = (int)tUnitState.SkillPoint;
                    foreach (PlayerSkillInfo playerSkillInfo in tUnitState.SkillInfos)
                    {
                        HeroSkillModel skillModel = charactor.GetSkillModelBySkillID(playerSkillInfo.Id);
                        if (skillModel != null)
                        {
                            skillModel.level.Value = playerSkillInfo.Level;
                            // LastUseTime is in milliseconds and cdTime is in seconds. For
                            // example, 4500 becomes 4.5.
                            skillModel.cdTime = playerSkillInfo.LastUseTime / 1000.0f;
                        }
                        else
                        {
                            // An entry with ID 0 that has no skill model raises a skill-effect
                            // success event instead. Its time is truncated to whole seconds, so
                            // 4500 ms becomes 4.
                            if (playerSkillInfo.Id == 0)
                            {
                                //advanced special attack
                                TimeArgs timeArg = TEventArgs<TimeArgs>.AutoCreate();
                                timeArg.time = (int)(playerSkillInfo.LastUseTime / 1000.0f);
                                timeArg.countop = 1;
                                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE, null, timeArg);
                            }
                        }
                    }

                    foreach (UpdateBackPackItemRev items in tUnitState.PkgInfos)
                    {
                        // The bag is looked up by hero ID and bag type. A slot is updated only
                        // when both the bag and that slot index exist.
                        PlayerBag playerbag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(tUnitState.Id, (BattleBagType)(items.backPackType));
                        if (playerbag != null)
                        {
                            if (playerbag.getSlot(items.itemIndex) != null)
                            {
                                playerbag.getSlot(items.itemIndex).OnServerNotifyUpdateSlot(items);
                            }
                        }
                        //自动道具CD回复
                        if (charactor.BEffectData != null)
                        {
                            // The item cooldown is set whether or not the bag or slot was found,
                            // as long as BEffectData exists.
                            charactor.BEffectData.SetItemCD(items.itemModelId, items.curitemCD);
                        }
                    }

                    // Null entries are skipped. An instant effect is re-invoked on this hero from
                    // its creator's current position. It is skipped when the effect is not an
                    // instant type or the creator is not in the scene.
                    for (int i = 0; i < tUnitState.InstantLists.Count; ++i)
                    {
                        if (tUnitState.InstantLists[i] == null)
                        {
                            continue;
                        }
                        SkillEffectData effectdata = null;
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(tUnitState.InstantLists[i].EffectId, out effectdata);
                        if (effectdata.InstantType != SkillEffectDataDefine.EInstEffectType.InsEf_None)
                        {
                            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(tUnitState.InstantLists[i].CreatorId);
                            if (target != null)
                            {
                                if (charactor != null)
                                {
                                    TSingleton<selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(0, tUnitState.InstantLists[i].EffectId, tUnitState.InstantLists[i].CreatorId, charactor.InstanceID, 0, 0, 0, target.transform.position);
                                }
                            }
                        }
                    }

                    // Instant-type buff effects are re-invoked like the instant list above.
                    // Buff-type effects are matched on owner, effect and creator. A missing buff
                    // is added and then given the server's elapsed time, while an existing one has
                    // its elapsed time edited in place.
                    foreach (KeyValuePair<int, BuffInfo> kv in tUnitState.BuffInfos)
                    {
                        BuffInfo tBuffInfo = kv.Value;
                        SkillEffectData effectdata = null;
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(tBuffInfo.EffectId, out effectdata);
                        if (effectdata.InstantType != SkillEffectDataDefine.EInstEffectType.InsEf_None)
                        {
                            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(tBuffInfo.CreatorId);
                            if (target != null)
                            {
                                if (charactor != null)
                                {
                                    TSingleton<selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(0, tBuffInfo.EffectId, tBuffInfo.CreatorId, charactor.InstanceID, 0, 0, 0, target.transform.position);
                                }
                            }
                        }
                        else if (effectdata.BuffType != SkillEffectDataDefine.EBuffEffectType.Buf_None)
                        {
                            if (!TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(charactor.InstanceID, tBuffInfo.EffectId, tBuffInfo.CreatorId))
                            {
                                if (effectdata != null)
                                {
                                    BaseBuffParam buffParam = new BaseBuffParam(effectdata, tBuffInfo.Id, tBuffInfo.CreatorId, charactor.InstanceID, tBuffInfo.CreatorId, 0);
                                    if (TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(tBuffInfo.EffectId, charactor.staticData.RoleType, charactor.TeamID, buffParam))
                                    {
                                        // A successful change-model buff also raises the model
                                        // sync event. It uses effect parameter 0 as the role ID
                                        // and the snapshot's ChangeIntanceid as the instance.
                                        if (effectdata.BuffType == SkillEffectDataDefine.EBuffEffectType.Buf_Special_ChangeModel)
                                        {
                                            PvpChangeModelArgs PvpChangeModelArgs = TEventArgs<PvpChangeModelArgs>.AutoCreate();
                                            PvpChangeModelArgs.roleid = effectdata.GetParam(0);
                                            PvpChangeModelArgs.intanceid = tUnitState.ChangeIntanceid;
                                            PvpChangeModelArgs.masterid = charactor.InstanceID;
                                            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CHANGEMODEL_SYC, null, PvpChangeModelArgs);
                                        }
                                    }

                                    // Only the first buff that GetBuff yields has its elapsed time
                                    // set. If GetBuff returns null, this buff entry is skipped.
                                    System.Collections.IEnumerator buffs = TSingleton<CharactorBuffActionMgr>.GetInstance().GetBuff(charactor.InstanceID, tBuffInfo.EffectId, tBuffInfo.CreatorId);
                                    if (buffs == null)
                                    {
                                        continue;
                                    }

                                    if (buffs.MoveNext())
                                    {
                                        DynamicActorBuff buff = buffs.Current as DynamicActorBuff;
                                        if (buff != null)
                                        {
                                            buff.EditPastTime(tBuffInfo.Time);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                TSingleton<CharactorBuffActionMgr>.GetInstance().EditBuffPastTime(charactor.InstanceID, tBuffInfo.EffectId, tBuffInfo.Time);
                            }
                        }
                    }

                    // Only here is a server-dead hero (other than role 41901) marked dead, after
                    // which the snapshot's relive countdown is copied in.
                    if (tUnitState.Status == (int)ActorActionStatus.AS_DEAD && charactor.staticData.RoleID != 41901)
                    {
						CombatStrategy.GetInstance().OnServerNotifyDead(tUnitState.Id, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, false);
						charactor.ReliveCD.Value = tUnitState.ReliveCDTime;
                    }

                    // Death and kill counters are overwritten with the server totals. DeadTimes
                    // comes from KilledNum.
                    PlayerStatics statics = TSingleton<LevelInfoManager>.GetInstance().GetPlayerStatics(charactor.InstanceID);
                    statics.DeadTimes.Value = tUnitState.KilledNum;
                    statics.KillHeroNum.Value = tUnitState.KillHeros;
                    statics.KillSoldierNum.Value = tUnitState.KillSolider;
                }
            }
        }

        /// <summary>
        /// Reconciles pickup boxes with BoxInfos in two passes. First it removes local item units
        /// that the snapshot does not list, then it creates listed boxes that do not yet exist
        /// locally.
        /// </summary>
        private void ProcessSynBoxs()
        {
            // The filter returns true, selecting the unit for removal, only when no box in
            // BoxInfos has the same instance ID. Every item unit is checked against the whole
            // dictionary.
            System.Collections.IEnumerator boxies = TSingleton<ItemUnitMgr>.GetInstance().GetItemUnitByFilterFun
            (
                delegate(ItemUnit itemunit)
                {
                    foreach (KeyValuePair<int, PickUpBoxUnit> unit in BoxInfos)
                    {
                        if (unit.Value == null)
                        {
                            continue;
                        }
                        if (unit.Value.mIntanceID == itemunit.InstanceID)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            );

            while (boxies.MoveNext())
            {
                ItemUnit unit = boxies.Current as ItemUnit;
                if (unit == null)
                {
                    continue;
                }

                TSingleton<ItemUnitMgr>.GetInstance().RemoveItemUnit(unit.InstanceID);
            }

            // Boxes that already exist locally are kept untouched. Missing ones are created at
            // (Posx, 0, Posz), with the same vector passed for both position arguments.
            foreach (KeyValuePair<int, PickUpBoxUnit> unit in BoxInfos)
            {
                if (unit.Value == null)
                {
                    continue;
                }

                if (TSingleton<ItemUnitMgr>.GetInstance().FindItemUnit(unit.Value.mIntanceID) != null)
                {
                    continue;
                }

                ItemUnit newUnit = ItemUnitCreator.CreateItemUnit(unit.Value.BoxID, 0, new Vector3(unit.Value.Posx, 0, unit.Value.Posz), new Vector3(unit.Value.Posx, 0, unit.Value.Posz), unit.Value.mIntanceID);
                if (newUnit != null)
                {
                    TSingleton<ItemUnitMgr>.GetInstance().AddItemUnit(newUnit);
                }
            }
        }

        /// <summary>
        /// Reconciles non-hero units with unitInfos. Local soldiers whose instance ID is absent
        /// from the snapshot are recycled. Entries with Type 1 are then spawned if missing and get
        /// their position, alive or dead state, target, action, stats and missing buffs overwritten
        /// from the server.
        /// </summary>
        void ProcessSynSolider()
        {
            List<DynamicCharactor> list = new List<DynamicCharactor>();
            // The filter collects every local character absent from unitInfos, whatever its role.
            // The role check below narrows removal to soldiers.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                delegate(DynamicCharactor charactor)
                {
                    foreach (KeyValuePair<int, UnitInfo> kvp in unitInfos)
                    {
                        UnitInfo soldier = kvp.Value;
                        if (soldier.Id == charactor.InstanceID)
                        {
                            return false;
                        }
                    }

                    return true;
                }, list);

            foreach (DynamicCharactor charactor in list)
            {
                // Only SOLDIER role characters are recycled. Absent heroes, monsters and other
                // roles stay in the scene.
                if (charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.SOLDIER)
                {
                    continue;
                }

				// When the recycled soldier is the god dragon, the UI is notified before the
				// object is deactivated.
				if (charactor.staticData.RoleID == MiniMap_God.godDragonRoleID)
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGodDragonDamage, null);
				}

                // The object is deactivated before being handed back to the character manager for
                // recycling.
                charactor.gameObject.SetActive(false);
                DynamicCharactorMgr.GetInstance().RecycleCharactor(charactor);
            }

            foreach (KeyValuePair<int, UnitInfo> kvp in unitInfos)
            {
                SoliderUnitInfo tUnitState = kvp.Value as SoliderUnitInfo;
                if (tUnitState == null)
                {
                    continue;
                }

                if (tUnitState.Type == 1)
                {
                    DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(tUnitState.Id);
                    if (charactor == null)
                    {
                        // A missing unit is spawned at its snapshot spawn point, which is passed
                        // for both spawn point arguments. The depot role ID is 0.
                        charactor = CharactorHelper.OnServerNotifySpawnRole(tUnitState.Id, tUnitState.RoleId, tUnitState.SpawnPoint, tUnitState.SpawnPoint, tUnitState.TeamId, 0);
                    }

                    // If spawning fails, the whole entry is skipped.
                    if (charactor == null)
                    {
                        continue;
                    }


                    //position
                    if (tUnitState.Type != 3 && tUnitState.Type != 5 && tUnitState.Type != 4)
                    {
                        //Clone the internal struct position will cause a octillion of floding-num that we reveived to the remote server even they are the same
                        Vector3 NewPosition = new Vector3((float)tUnitState.X, (float)tUnitState.Y, (float)tUnitState.Z);
                        charactor.transform.position = NewPosition;
                    }


                    // A monster that the server reports as not dead but that is not alive locally
                    // is respawned before its target and action are set.
                    if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER && tUnitState.Status != (int)ActorActionStatus.AS_DEAD)
                    {
                        if (charactor.Alive.Value == false)
                        { 
                            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, charactor, null);
                        }
                    }

                    //action
                    DynamicCharactor enemyChactor = DynamicCharactorMgr.GetInstance().FindCharactor(tUnitState.Target);
                    charactor.ChangeCurrentEnemy(enemyChactor, true);

                    ActorActionStatus actionStatus = (ActorActionStatus)tUnitState.Status;

                    ChangeActionArgs changeActionArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                    changeActionArgs.actionStatus = (int)actionStatus;
                    changeActionArgs.source = RequestSource.RS_SERVER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeActionArgs);

                    //怪物回退状态
                    if (tUnitState.Status == (int)ActorActionStatus.AS_DEAD && charactor.Alive.Value == true)
                    {
						CombatStrategy.GetInstance().OnServerNotifyDead(tUnitState.Id, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, false);
                    }

                    //datas
                    DecorateDataGroup dynamicData = charactor.DynamicData;
                    if (dynamicData != null)
                    {
						// Level, HP, MP and EXP are replaced with the server values, whatever the
						// current values are.
						dynamicData.ModifyCurrentValue((short)EHeroDataType.Level, delegate(int iCurrent) { return tUnitState.Level; });
						dynamicData.ModifyCurrentValue((short)EHeroDataType.CurrentHP, delegate(int iCurrent) { return tUnitState.Hp; });
						dynamicData.ModifyCurrentValue((short)EHeroDataType.HPMax, delegate(int iCurrent) { return tUnitState.HpMax; });
						dynamicData.ModifyCurrentValue((short)EHeroDataType.CurrentMP, delegate(int iCurrent) { return tUnitState.Mp; });
						dynamicData.ModifyCurrentValue((short)EHeroDataType.MPMax, delegate(int iCurrent) { return tUnitState.MpMax; });
                        dynamicData.ModifyCurrentValue((short)EHeroDataType.EXP, delegate(int iCurrent) { return tUnitState.Exp; });
                    }

                    //buffs
                    foreach (KeyValuePair<int, BuffInfo> kv in tUnitState.BuffInfos)
                    {
                        BuffInfo tBuffInfo = kv.Value;

                        if (charactor != null)
                        {
                            // The buff check and AddBuff below both look at this soldier as the
                            // owner.
                            if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(charactor.InstanceID, tBuffInfo.EffectId, tBuffInfo.CreatorId) == false)
                            {
                                SkillEffectData effectdata = null;
                                // A missing buff is added only when its effect data is found.
                                // Unlike the hero path, no elapsed time is applied and existing
                                // buffs are left as they are.
                                if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(tBuffInfo.EffectId, out effectdata))
                                {
                                    BaseBuffParam buffParam = new BaseBuffParam(effectdata, tBuffInfo.Id, tBuffInfo.CreatorId, charactor.InstanceID, tBuffInfo.CreatorId, 0);
                                    TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(tBuffInfo.EffectId, charactor.staticData.RoleType, charactor.TeamID, buffParam);
                                }
                            }
                        }
                    }

                    // A second change-action request with the same server status is raised after
                    // the buffs have been applied.
                    ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                    args.actionStatus = tUnitState.Status;
                    args.source = RequestSource.RS_SERVER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, args);
                }
            }
        }

        /// <summary>
        /// Copies each team's hero kill and soldier kill totals into the local team statistics.
        /// Teams that are null or have no statistics entry are skipped.
        /// </summary>
        private void ProcessCombat()
        {
            foreach (KeyValuePair<int, TeamInfo> kvp in teamInfos)
            {
                TeamInfo tTeamInfo = kvp.Value;
                TeamStatics itst;
                if (tTeamInfo == null)
                {
                    continue;
                }
                if (false == TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(tTeamInfo.TeamId, out itst))
                {
                    continue;
                }

                itst.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.HERO].Value = tTeamInfo.Kill;
                itst.m_TeamHeroKillSoidler.Value = tTeamInfo.KillSolider;
            }
        }

        /// <summary>
        /// This is null until the first Read and is replaced on each later Read.
        /// </summary>
        public ReconnCombatInfo CombatInfo
        {
            get { return combatInfo; }
        }
    }
}
