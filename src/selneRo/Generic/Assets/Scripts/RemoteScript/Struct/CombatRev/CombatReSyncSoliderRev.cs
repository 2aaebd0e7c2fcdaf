/*
 * Rebuilds local hero state from a server snapshot after a reconnect. Read parses a count-prefixed
 * list of hero records into unitInfos, keyed by unit Id. Invoke flags the level as reconnecting.
 * Once the battle init rate has reached 100, it runs ProcessSynHero and may report load progress
 * to the server. ProcessSynHero first recycles local attacking heroes missing from the snapshot.
 * Then, for each snapshot hero, it finds or spawns the actor and overwrites its target, action,
 * position, stats, skills, bag slots, item cooldowns, buffs, death state and kill counts, in that
 * order. ProcessSynSolider does a similar pass for non-hero units.
 */
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatReSyncSoliderRev : AutoIReceriver<CombatReSyncSoliderRev>, IReceriver
    {
        /// <summary>
        /// Holds only the most recent message, keyed by unit Id, because Read clears it before
        /// filling it; Read adds only HeroUnitInfo entries.
        /// </summary>
        private Dictionary<int, UnitInfo> unitInfos = new Dictionary<int, UnitInfo>();
        public CombatReSyncSoliderRev()
        {
        }

        /// <summary>
        /// Parses a signed short count followed by that many hero records, each built straight from
        /// the stream. A count of zero or below leaves the dictionary empty. Two records with the
        /// same Id make Dictionary.Add throw, and nothing here catches exceptions. Returns true
        /// whenever parsing completes.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            short count = mRev.ReadShort();
            // Cleared before parsing so entries from an earlier message never mix with this one.
            unitInfos.Clear();
            for (int i = 0; i < count; i++)
            {
                HeroUnitInfo heroinfo = new HeroUnitInfo(mRev);
                unitInfos.Add(heroinfo.Id, heroinfo);
            }
            return true;
        }

        public void Invoke()
        {
            // Set before the init-rate check, so the reconnect flag is raised even when the
            // snapshot itself is not applied.
            LevelInfoManager.GetInstance().IsReconnect = true;
            // The snapshot is applied only when the init rate is 100 or more; below that the
            // parsed data sits unused until the next Read replaces it.
            if (LevelInfoManager.GetInstance().m_BattleInitRate.Value >= 100)
            {
                ProcessSynHero();

                // Load progress is reported only when no reset is pending and the level has not
                // finished loading; the reports go out after ProcessSynHero has rebuilt the local
                // heroes.
                if (!CombatDataRemoteManager.GetInstance().BReset && !LevelInfoManager.GetInstance().m_AllLoaded.Value)
                {
                    // Reports the player team id, the current init rate and the character id on
                    // the player team's channel; the second request carries no payload.
                    NetManager.GetInstance().SendToServerCombatProtcol((short)EProtoCol.EC_MSG_LOADRATE_INFORM_REQ, new object[] { LevelInfoManager.GetInstance().PlayerTeamID, LevelInfoManager.GetInstance().m_BattleInitRate.Value, UserData.GetInstance().charId }, LevelInfoManager.GetInstance().PlayerTeamID, 1);
                    NetManager.GetInstance().SendToServerCombatProtcol((short)EProtoCol.EC_MSG_HEROSTATISTICS_REQ, null, LevelInfoManager.GetInstance().PlayerTeamID, 1);
                }
            }
        }

        /// <summary>
        /// Every message is accepted for invoking.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so its contents change on the next Read.
        /// </summary>
        public Dictionary<int, UnitInfo> UnitInfos
        {
            get { return unitInfos; }
        }

        /// <summary>
        /// Runs the removal pass first, so heroes the server no longer lists are recycled before
        /// any record is applied. Each later step in the per-hero loop works on the actor from the
        /// find-or-spawn step, so a record whose actor cannot be obtained is skipped as a whole.
        /// </summary>
        private void ProcessSynHero()
        {
            //首先去除多余的英雄 断线重连已有ai英雄会变成玩家操作 恢复正确的状态
            List<DynamicCharactor> listRemove = new List<DynamicCharactor>();
            // Selects only heroes of the attack sub-type whose InstanceID matches no snapshot Id;
            // other role types are never removed here. Matches are gathered into listRemove and
            // recycled afterwards, outside the filter callback.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                if (charactor.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                    return false;
                if (charactor.staticData.SubRoleType != CharactorDataDefine.EACTORACTIONTYPE.EAT_ATTACK)
                    return false;
                foreach (KeyValuePair<int, UnitInfo> pair in unitInfos)
                {
                    UnitInfo info = pair.Value;
                    if (info.Id == charactor.InstanceID)
                        return false;
                }
                return true;
            }, listRemove);

            foreach (DynamicCharactor charactor in listRemove)
            {
                // Each removed hero is marked not alive and deactivated before it is handed back
                // for recycling.
                charactor.Alive.Value = false;
                charactor.transform.gameObject.SetActive(false);
                DynamicCharactorMgr.GetInstance().RecycleCharactor(charactor);
            }

            // Entries that are not HeroUnitInfo, or whose Type is not the hero role, are skipped.
            foreach (KeyValuePair<int, UnitInfo> pair in unitInfos)
            {
                HeroUnitInfo info = pair.Value as HeroUnitInfo;
                if (info == null)
                    continue;
                if (info.Type != (int)CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                    continue;
                DynamicCharactor instance = DynamicCharactorMgr.GetInstance().FindCharactor(info.Id);
                // A hero with no local instance is spawned from the snapshot data. If the spawn
                // fails, the record is logged and skipped.
                if (instance == null)
                {
                    // Heroes are spawned with 1 for both spawn point arguments, plus the
                    // snapshot's team id and depot role id.
                    instance = CharactorHelper.OnServerNotifySpawnRole(info.Id, info.RoleId, 1, 1, info.TeamId, info.DepotRoleId);
                }
                if (instance == null)
                {
                    DevDebug.LogError("actor is null " + info.Id);
                    continue;
                }
                selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.ActorActionStatus status = (selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.ActorActionStatus)info.Status;
                // When no local actor has the target id, the lookup yields null and that null is
                // still passed as the current enemy.
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(info.Target);
                instance.ChangeCurrentEnemy(target, true, false);

                ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                //特殊换人专用状态不设待机死亡  需求 换人成功后开启战斗界面
                if (status == ActorActionStatus.AS_DEAD && instance.staticData.RoleID != 41901)
                    args.actionStatus = (int)ActorActionStatus.AS_NONE;
                else
                    args.actionStatus = (int)status;
                args.source = RequestSource.RS_SERVER;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, instance, args);

                // Position is written after the action change and before any respawn event, so a
                // respawn raised below sees the snapshot position.
                Vector3 pos = new Vector3(info.X, info.Y, info.Z);
                instance.transform.position = pos;

                // Only a locally dead actor whose snapshot HP is positive is respawned; a hero
                // with zero HP is left as it is here.
                if (info.Hp > 0)
                {
                    if (!instance.Alive.Value)
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, instance, null);
                }

                DecorateDataGroup datagroup = instance.DynamicData;
                if (datagroup != null)
                {
                    // Each lambda ignores the current value and returns the snapshot value, so
                    // these fields are overwritten outright.
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, (int iCurrent) => { return info.Hp; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, (int iCurrent) => { return info.HpMax; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, (int iCurrent) => { return info.MpMax; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, (int iCurrent) => { return info.Xp; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXPMAX, (int iCurrent) => { return info.XpMax; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPENOWEXP, (int iCurrent) => { return info.Exp; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMONEY, (int iCurrent) => { return info.Money; });
                    // Raises the level by one per pass while the snapshot experience is at least
                    // CombateData.EXP, capped at 50 passes. For example, if the condition stays
                    // true, the level rises by exactly 50 and the loop then stops.
                    int levelcount = 0;
                    while (info.Exp >= instance.CombateData.EXP && levelcount < 50)
                    {
                        levelcount++;
                        instance.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPELEVEL, (int currentValue) => { return currentValue + 1; });
                    }
                }

                //技能替换
                for (int i = 0; i < info.SkillInfos.Count; i++)
                {
                    // Null skill entries are skipped.
                    PlayerSkillInfo skill = info.SkillInfos[i];
                    if (skill == null)
                        continue;
                    // The slot's skill id is replaced first, so the model lookup by id just below
                    // can find the new skill.
                    _ChangeSkillId(instance, skill.SkillIndex, skill.Id);
                    //技能level
                    HeroSkillModel model =  instance.GetSkillModelBySkillID(skill.Id);
                    if (model != null)
                    {
                        model.level.Value = skill.Level;
                        // LastUseTime is divided by 1000 as a float, so 2500 gives a cdTime of
                        // 2.5.
                        model.cdTime = (float)skill.LastUseTime / 1000f;
                        
                    }
                    else if (skill.Id == 0)
                    {
                        // With no model and a skill id of 0, a skill-effect success event is
                        // raised with no actor. The time is truncated to an int, so 2500 gives 2.
                        TimeArgs args2 = TEventArgs<TimeArgs>.AutoCreate();
                        args2.time = (int)(skill.LastUseTime / 1000f);
                        args2.countop = 1;
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE, null, args2);
                    }
                }

                instance.SkillPoint.Value = (int)info.SkillPoint;


                for (int i = 0; i < info.PkgInfos.Count; i++)
                {
                    UpdateBackPackItemRev up = info.PkgInfos[i];
                    // The bag is looked up by hero id and bag type; a slot is updated only when
                    // both the bag and the slot exist.
                    selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBag bag = BattlePlayerBagManager.GetInstance().GetPlayerBag(info.Id, (BattleBagType)up.backPackType);
                    if (bag != null)
                    {
                        if (bag.getSlot(up.itemIndex) != null)
                            bag.getSlot(up.itemIndex).OnServerNotifyUpdateSlot(up);
                    }
                    // The item cooldown is set whether or not a bag or slot was found.
                    if (instance.BEffectData != null)
                    {
                        instance.BEffectData.SetItemCD(up.itemModelId, up.curitemCD);
                    }
                }
                //instant buff同步
                for (int i = 0; i < info.InstantLists.Count; i++)
                {
                    // Null entries are skipped. An instant effect is invoked whenever its creator
                    // exists locally. A buff effect is invoked only when the creator exists and
                    // the hero lacks that buff from that creator.
                    if (info.InstantLists[i] == null)
                        continue;
                    SkillEffectData _skilldata = null;
                    // A missing or null effect definition is only logged, and the entry is
                    // dropped.
                    if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.InstantLists[i].EffectId, out _skilldata) || _skilldata == null)
                    {
                        DevDebug.LogError("The skilleffect error " + info.InstantLists[i].EffectId);
                        
                    }
                    else if (_skilldata.InstantType != SkillEffectDataDefine.EInstEffectType.EIET_None)
                    {
                        //instant buff下发我方要同步
                        DynamicCharactor creator = DynamicCharactorMgr.GetInstance().FindCharactor(info.InstantLists[i].CreatorId);
                        if (null != creator && null != instance)
                        {
                            TSingleton<SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(0, info.InstantLists[i].EffectId, info.InstantLists[i].CreatorId, instance.InstanceID, 0, 0, 0, creator.transform.position);
                        }
                    }
                    else if (_skilldata.BuffType != SkillEffectDataDefine.EBuffEffectType.EBET_None)
                    {
                        //我方循环减血buff下发范围外是获取不到creator的 要同步
                        DynamicCharactor creator = DynamicCharactorMgr.GetInstance().FindCharactor(info.InstantLists[i].CreatorId);
                        // This continue moves on to the next instant entry.
                        if (creator == null || instance == null)
                            continue;

                        if (!TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(instance.InstanceID, info.InstantLists[i].EffectId, creator.InstanceID))
                        {
                            TSingleton<SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(0, info.InstantLists[i].EffectId, info.InstantLists[i].CreatorId, instance.InstanceID, 0, 0, 0, creator.transform.position);
                        }
                    }

                }
                // Removes local buffs the snapshot does not list. A buff is kept if BuffInfos has
                // an entry with the same effect id and creator id. It is also kept if an instant
                // entry has the same effect id and the hero itself is the buff's creator. Every
                // other buff is stopped. A null enumerator ends the sweep, and buffs without data
                // are passed over.
                IEnumerator enumerator = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(instance.InstanceID);
                while(enumerator != null && enumerator.MoveNext())
                {
                    DynamicActorBuff buff = enumerator.Current as DynamicActorBuff;
                    if (buff == null || buff.Data == null)
                    {
                        continue;
                    }
                    bool exist = false;
                    foreach (KeyValuePair<int, BuffInfo> buffPair in info.BuffInfos)
                    {
                        BuffInfo single = buffPair.Value;
                        if (single.EffectId == buff.Data.ID && single.CreatorId == buff.CreatorID)//某些buff是临时buff 对方下发buff时机和我方算金袋时机不一致会出现误判
                        {
                            exist = true;
                        }
                    }

                    for (int i = 0; i < info.InstantLists.Count; i++)
                    {
                        if (info.InstantLists[i] == null)
                            continue;
                        if (info.InstantLists[i].EffectId == buff.Data.ID && instance.InstanceID == buff.CreatorID)
                        {
                            exist = true;
                        }
                    }
                    if (!exist)
                    {
                        buff.Stop();
                    }                
                }            
                //重新添加buff
                foreach (KeyValuePair<int, BuffInfo> buffPair in info.BuffInfos)
                {
                    // Each buff record is dispatched by its effect data, the same way as the
                    // instant entries above.
                    BuffInfo single = buffPair.Value;
                    SkillEffectData _skilldata = null;
                    if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(single.EffectId, out _skilldata) || _skilldata == null)
                    {
                        // A missing definition is logged and the record is skipped.
                        DevDebug.LogError("The skilleffect error " + single.EffectId);
                    }
                    else if (_skilldata.InstantType != SkillEffectDataDefine.EInstEffectType.EIET_None)
                    {
                        // Instant effects from BuffInfos are invoked again whenever the creator
                        // exists locally, with no check for an existing effect.
                        DynamicCharactor creator = DynamicCharactorMgr.GetInstance().FindCharactor(single.CreatorId);
                        if (null != creator && null != instance)
                        {
                            TSingleton<SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(0, single.EffectId, single.CreatorId, instance.InstanceID, 0, 0, 0, creator.transform.position);
                        }
                    }
                    else if (_skilldata.BuffType != SkillEffectDataDefine.EBuffEffectType.EBET_None)
                    {
                        // This existence check passes the record's CreatorId as given, while the
                        // instant loop above passes the found creator's InstanceID.
                        if (!TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(instance.InstanceID, single.EffectId, single.CreatorId))
                        {
                            if (_skilldata != null)
                            {
                                //服务器传来的时间为经过的时间 存盘数据为剩余数据 需要转换
                                BaseBuffParam buffparm = new BaseBuffParam(_skilldata, single.Id, single.CreatorId, instance.InstanceID, single.CreatorId, 0);
                                if (TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(single.EffectId, instance.staticData.RoleType, instance.TeamID, buffparm))
                                {
                                    // The change-model event is raised only when AddBuff reports
                                    // success and the buff type is model change; its role id comes
                                    // from parameter 0 of the effect data.
                                    if (_skilldata.BuffType == SkillEffectDataDefine.EBuffEffectType.EBET_ChangeModel)
                                    {
                                        PvpChangeModelArgs args2 = TEventArgs<PvpChangeModelArgs>.AutoCreate();
                                        args2.roleid = _skilldata.GetParam(0);
                                        args2.intanceid = info.ChangeIntanceid;
                                        args2.masterid = instance.InstanceID;
                                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CHANGEMODEL_SYC, null, args2);
                                    }
                                }
                                // The elapsed time goes to the first buff GetBuff yields, whether
                                // or not AddBuff succeeded; a null enumerator moves on to the next
                                // record.
                                IEnumerator buffEnumerator = TSingleton<CharactorBuffActionMgr>.GetInstance().GetBuff(instance.InstanceID, single.EffectId, single.CreatorId);
                                if (buffEnumerator == null)
                                    continue;
                                if (buffEnumerator.MoveNext())
                                {
                                    DynamicActorBuff buff = buffEnumerator.Current as DynamicActorBuff;
                                    if (buff != null)
                                    {
                                        buff.EditPastTime(single.Time);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An existing buff keeps running and only has its elapsed time
                            // overwritten.
                            TSingleton<CharactorBuffActionMgr>.GetInstance().EditBuffPastTime(instance.InstanceID, single.EffectId, single.Time);
                        }
                    }
                }
                // Death is applied last among the state changes, after the buffs are rebuilt. The
                // relive cooldown is stored on the actor before the notify, and the remaining
                // notify arguments are all zero, null or false.
                if (info.Status == (int)ActorActionStatus.AS_DEAD &&
                    instance.staticData.RoleID != 41901)
                {
                    instance.SyncReliveCD = info.ReliveCDTime;
                    TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDead(info.Id, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, false);
                }

                // Death, kill and assist counts are overwritten from the snapshot for every hero
                // that reaches this point.
                PlayerStatics static_data = TSingleton<LevelInfoManager>.GetInstance().GetPlayerStatics(instance.InstanceID);
                static_data.DeadTimes.Value = info.KilledNum;
                static_data.KillHeroNum.Value = info.KillHeros;
                static_data.KillSoldierNum.Value = info.KillSolider;
                static_data.AssistNum.Value = info.AssistNum;
            }
        }

        /// <summary>
        /// Replaces the skill id in ExtraData slot index, for indices 1 to 3 only. It returns
        /// without change when the actor or its ExtraData is null, the index is out of range, the
        /// slot holds no value, or the slot already has the same id. For example, index 2 holding
        /// 1005 with value 1006 becomes 1006, while index 0 or 4 is ignored.
        /// </summary>
        private void _ChangeSkillId(DynamicCharactor cur, int index, int value)
        {
            if (null == cur || null == cur.ExtraData)
            {
                return;
            }

            if (index <= 0 || index > 3)
            {
                return;
            }

            int oldid = 0;
            if (!cur.ExtraData.GetValue(index, out oldid))
            {
                return;
            }


            if (oldid == value)
            {
                return;    //技能替换
            }

            cur.ExtraData.ModifyCurrentValue(index, (int skillid) => { return value; });
        }

        /// <summary>
        /// Syncs non-hero units from the same dictionary. The filter gathers every actor missing
        /// from the snapshot, heroes included, and the recycle loop then skips heroes, so only
        /// non-heroes are removed. Each non-hero SoliderUnitInfo entry is found or spawned, then
        /// gets its position, life, target, action, stats and buffs.
        /// </summary>
        private void ProcessSynSolider()
        {
            List<DynamicCharactor> listRemove = new List<DynamicCharactor>();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                foreach (KeyValuePair<int, UnitInfo> pair in unitInfos)
                {
                    UnitInfo info = pair.Value;
                    if (info.Id == charactor.InstanceID)
                        return false;
                }
                return true;
            }, listRemove);
            foreach (DynamicCharactor charactor in listRemove)
            {
                if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                    continue;
                charactor.Alive.Value = false;
                charactor.transform.gameObject.SetActive(false);
                DynamicCharactorMgr.GetInstance().RecycleCharactor(charactor);
            }
            foreach (KeyValuePair<int, UnitInfo> pair in unitInfos)
            {
                SoliderUnitInfo info = pair.Value as SoliderUnitInfo;
                if (info == null)
                    continue;
                if (info.Type == (int)CharactorDataDefine.EACTORROLETYPE.EAT_HERO)
                    continue;
                DynamicCharactor instance = DynamicCharactorMgr.GetInstance().FindCharactor(info.Id);
                if (instance == null)
                {
                    // Non-hero units are spawned at the snapshot's SpawnPoint, passed for both
                    // spawn point arguments, with depot role id 0.
                    instance = CharactorHelper.OnServerNotifySpawnRole(info.Id, info.RoleId, info.SpawnPoint, info.SpawnPoint, info.TeamId, 0);
                }
                if (instance == null)
                {
                    // A unit that cannot be found or spawned is logged and skipped.
                    DevDebug.LogError("actor is null 657");
                    continue;
                }
                // Spawn points, props and hero groups keep their current position; every other
                // type takes the snapshot position.
                if (info.Type != (int)CharactorDataDefine.EACTORROLETYPE.EAT_SPAWNPOINT && info.Type != (int)CharactorDataDefine.EACTORROLETYPE.EAT_PROP && info.Type != (int)CharactorDataDefine.EACTORROLETYPE.EAT_HEROGROUP)
                {
                    Vector3 pos = new Vector3(info.X, info.Y, info.Z);
                    instance.transform.position = pos;
                }
                // Only soldiers are respawned, and only when the snapshot status is not dead and
                // the local actor is dead.
                if (instance.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EAT_SOLDIER && info.Status != (int)ActorActionStatus.AS_DEAD)
                {
                    if (!instance.Alive.Value)
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, instance, null);
                }

                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(info.Target);
                instance.ChangeCurrentEnemy(target, true, false);
                selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.ActorActionStatus status = (selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.ActorActionStatus)info.Status;
                ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                args.actionStatus = (int)status;
                args.source = RequestSource.RS_SERVER;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, instance, args);

                // Death is notified only when the snapshot says dead and the local actor is still
                // alive, so an actor that is already dead is not killed again.
                if (info.Status == (int)ActorActionStatus.AS_DEAD && instance.Alive.Value)
                {
                    TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDead(info.Id, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, false);
                }

                DecorateDataGroup datagroup = instance.DynamicData;
                if (datagroup != null)
                {
                    // Unlike the hero path, level and current MP are copied straight from the
                    // snapshot.
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPELEVEL, (int iCurrent) => { return info.Level; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, (int iCurrent) => { return info.Hp; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, (int iCurrent) => { return info.HpMax; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, (int iCurrent) => { return info.Mp; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, (int iCurrent) => { return info.MpMax; });
                    datagroup.ModifyCurrentValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPENOWEXP, (int iCurrent) => { return info.Exp; });
                }
                foreach (KeyValuePair<int, BuffInfo> buffPair in info.BuffInfos)
                {
                    BuffInfo single = buffPair.Value;
                    // The existence check passes the creator id as both the owner and the creator
                    // argument, and buffs added here get no elapsed time.
                    if (instance != null && !TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(single.CreatorId, single.EffectId, single.CreatorId))//循环计算次数拿不到creator伤害为0！！！过滤debuff
                    {
                        SkillEffectData _skilldata = null;
                        // A missing effect definition is skipped without logging.
                        if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(single.EffectId, out _skilldata))
                        {
                            //服务器传来的时间为经过的时间 存盘数据为剩余数据 需要转换
                            BaseBuffParam buffparm = new BaseBuffParam(_skilldata, single.Id, single.CreatorId, instance.InstanceID, single.CreatorId, 0);
                            TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(single.EffectId, instance.staticData.RoleType, instance.TeamID, buffparm);
                        }

                    }
                }

                {
                    // The snapshot status is raised a second time, after the buffs are added, as
                    // the raw int from the record.
                    ChangeActionArgs args1 = TEventArgs<ChangeActionArgs>.AutoCreate();
                    args1.actionStatus = info.Status;
                    args1.source = RequestSource.RS_SERVER;
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, instance, args1);
                }

            }
        }
    }
}
