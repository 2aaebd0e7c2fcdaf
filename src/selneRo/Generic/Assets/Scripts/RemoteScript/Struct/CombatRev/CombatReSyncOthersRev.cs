/*
 * Rebuilds the client's view of non-hero combat units from a server resync that can arrive as
 * several messages. Read parses each message's units into a static dictionary keyed by unit Id,
 * clearing it when the message is flagged as the first and recording whether it is the last.
 * Invoke marks the level as reconnecting and, once battle setup has reached 100, calls
 * ProcessSynOthers. On the last message that method removes local actors the server no longer
 * lists, then spawns or updates every listed unit's position, target, action, stats and buffs. It
 * then empties the dictionary for the next resync.
 */
using System.Collections.Generic;
using xGameUtility;
using xGameEngine.Charactor;
using UnityEngine;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameData.Charactor;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Receiver for the combat resync message; the unit list is shared between instances through
    /// static fields, while the begin and end flags belong to the instance that read them.
    /// </summary>
    class CombatReSyncOthersRev : AutoIReceriver<CombatReSyncOthersRev>, IReceriver
    {
        /// <summary>
        /// Set by Read and checked by ProcessSynOthers: only the message flagged as the last one
        /// triggers the actual resync.
        /// </summary>
        private bool bEnd = false;
        private bool bBegin = false;
        /// <summary>
        /// Units gathered across all messages of one resync, keyed by Id; static so that pages read
        /// by separate instances add up.
        /// </summary>
        private static Dictionary<int, UnitInfo> unitInfos = new Dictionary<int, UnitInfo>();
        /// <summary>
        /// Scratch list reused by every Read call; it only holds the current message's units until
        /// they are merged.
        /// </summary>
        private static List<UnitInfo> tempList = new List<UnitInfo>();
        public bool Read(BaseStructRev mRev)
        {
            // Message layout: a short unit count, that many serialized units, then an optional end
            // byte and an optional begin byte.
            int count = mRev.ReadShort();
            tempList.Clear();
            for (int i = 0; i < count; i++)
            {
                var unitInfo = new SoliderUnitInfo(mRev);
                tempList.Add(unitInfo);
            }
            // The end byte is read only when CheckEnded(1) returns true; a message without it
            // counts as the last one.
            if (mRev.CheckEnded(1))
            {
                bEnd = mRev.ReadByte() == 1 ? true : false;
            }
            else
            {
                bEnd = true;
            }

            // A missing begin byte means this message continues an earlier one, so the units
            // gathered so far are kept.
            if (mRev.CheckEnded(1))
            {
                bBegin = mRev.ReadByte() == 1 ? true : false;
            }
            else
            {
                bBegin = false;
            }

            if (bBegin)
            {
                unitInfos.Clear();
            }

            // Ids already present are skipped, so the first copy of a unit wins. For example, page
            // one (begin) lists Ids 5, 6 and 7 and page two (end) lists 7 and 8: Id 7 keeps its
            // page-one data, and the dictionary ends with 5, 6, 7 and 8.
            for (int i = 0; i < tempList.Count; i++)
            {
                if (unitInfos.ContainsKey(tempList[i].Id))
                {
                    continue;
                }

                unitInfos.Add(tempList[i].Id, tempList[i]);
            }

            return true;
        }

        public void Invoke()
        {
            TSingleton<LevelInfoManager>.GetInstance().IsReconnect = true;
            // Below 100 percent battle initialisation nothing is applied and the dictionary is not
            // cleared, so it is emptied only when a later message carries the begin flag.
            if (TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.Value >= 100)
            {
                ProcessSynOthers();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// Runs in three steps: remove stale actors, then spawn or update each listed unit, then
        /// clear the gathered list.
        /// </summary>
        private void ProcessSynOthers()
        {
            if (bEnd)
            {
                // The filter returns true for every local actor whose InstanceID matches no Id in
                // unitInfos; those actors are gathered into toRemove.
                List<DynamicCharactor> toRemove = new List<DynamicCharactor>();
                DynamicCharactorMgr charactorMgr = DynamicCharactorMgr.GetInstance();
                charactorMgr.GetActorByFilterFun(
                    (DynamicCharactor charactor) => {
                        foreach (var iter in unitInfos)
                        {
                            UnitInfo info = iter.Value;
                            if (info.Id == charactor.InstanceID)
                            {
                                return false;
                            }
                        }

                        return true;
                    }, 
                    toRemove);
                foreach (var charactor in toRemove)
                {
                    // Heroes and bases are never removed here, even when the server list omits
                    // them.
                    if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO ||
                        charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BASE)
                    {
                        continue;
                    }

                    // Removing the god dragon also raises a UI notification, which is sent before
                    // the actor is recycled.
                    if (charactor.staticData.RoleID == MiniMap_God.godDragonRoleID)
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGodDragonDamage, null);
                    }
                    // The actor is flagged dead and hidden before it goes back to the manager's
                    // recycle pool.
                    charactor.Alive.Value = false;
                    charactor.transform.gameObject.SetActive(false);
                    DynamicCharactorMgr.GetInstance().RecycleCharactor(charactor);
                }
                foreach (var iter in unitInfos)
                {
                    // Entries that are not SoliderUnitInfo carry none of the fields used below and
                    // are skipped.
                    SoliderUnitInfo sInfo = iter.Value as SoliderUnitInfo;
                    if (sInfo == null)
                    {
                        continue;
                    }
                    // Both hero types are left out of this update, matching the removal step,
                    // which also leaves heroes alone.
                    if (sInfo.Type == (int)SoliderType.MyHero || sInfo.Type == (int)SoliderType.OtherHero)
                    {
                        continue;
                    }
                    DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(sInfo.Id);
                    if (charactor == null)
                    {
                        // Units missing on the client are spawned from server data; OtherAvater
                        // units always use spawn point 1 for both spawn arguments, while all other
                        // types use their own SpawnPoint.
                        if (sInfo.Type == (int)SoliderType.OtherAvater)
                        {
                            charactor = CharactorHelper.OnServerNotifySpawnRole(sInfo.Id, sInfo.RoleId, 1, 1, sInfo.TeamId, 0);
                        }
                        else
                        {
                            charactor = CharactorHelper.OnServerNotifySpawnRole(sInfo.Id, sInfo.RoleId, sInfo.SpawnPoint, sInfo.SpawnPoint, sInfo.TeamId, 0);
                        }
                    }
                    // If spawning fails, the unit is skipped for this resync.
                    if (charactor == null)
                    {
                        continue;
                    }
                    // Bases and camps keep their placed positions; every other unit is moved to
                    // the server's X, Y and Z.
                    if (sInfo.Type != (int)SoliderType.MyBase &&
                        sInfo.Type != (int)SoliderType.OtherBase &&
                        sInfo.Type != (int)SoliderType.Camp)
                    {
                        Vector3 v3 = new Vector3(sInfo.X, sInfo.Y, sInfo.Z);
                        charactor.transform.position = v3;
                    }

                    // A camp that the server reports as not dead but that is dead on the client
                    // raises a respawn event before its state is applied.
                    if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.CAMP && 
                        sInfo.Status != (int)ActorActionStatus.ACT_DEAD &&
                        !charactor.Alive.Value)
                    {
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, charactor);
                    }
                    
                    // FindCharactor may find no actor for the target Id, in which case
                    // ChangeCurrentEnemy receives null.
                    DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(sInfo.Target);
                    charactor.ChangeCurrentEnemy(target);
                    // The server's action status is requested through the level event system and
                    // tagged as coming from the server.
                    ActorActionStatus status = (ActorActionStatus)sInfo.Status;
                    var changeActionArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                    changeActionArgs.actionStatus = (int)status;
                    changeActionArgs.source = RequestSource.RS_SERVER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeActionArgs);
                    // A server-reported death is passed to CombatStrategy only when the local
                    // actor is still alive, so an actor that is already dead is not killed twice.
                    if (sInfo.Status == (int)ActorActionStatus.ACT_DEAD)
                    {
                        if (charactor.Alive.Value)
                        {
                            TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDead(sInfo.Id, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, true);
                        }
                    }

                    var dynamic = charactor.DynamicData;
                    if (dynamic != null)
                    {
                        // Each callback ignores the current value and returns the server's value,
                        // so level, HP, max HP, MP, max MP and experience are overwritten
                        // outright.
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_LEVEL, (int iCurrent) =>
                        {
                            return sInfo.Level;
                        });
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_HP, (int iCurrent) =>
                        {
                            return sInfo.Hp;
                        });
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_HP_MAX, (int iCurrent) =>
                        {
                            return sInfo.HpMax;
                        });
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_MP, (int iCurrent) =>
                        {
                            return sInfo.Mp;
                        });
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_MP_MAX, (int iCurrent) =>
                        {
                            return sInfo.MpMax;
                        });
                        dynamic.ModifyCurrentValue((int)ECharactorDataDefine.EUNIT_EXP, (int iCurrent) =>
                        {
                            return sInfo.Exp;
                        });
                    }

                    // Persistent buffs are added only when HasBuff reports no match for the
                    // creator and effect Id pair, and only when the effect Id has data in
                    // SkillEffectDataManager.
                    foreach (var buffIter in sInfo.BuffInfos)
                    {
                        BuffInfo buffInfo = buffIter.Value;
                        if (charactor == null)
                        {
                            break;
                        }
                        if (CharactorBuffActionMgr.GetInstance().HasBuff(
                            buffInfo.CreatorId, buffInfo.EffectId, buffInfo.CreatorId))
                        {
                            continue;
                        }
                        SkillEffectData skillEffectData = null;
                        if (!SkillEffectDataManager.GetInstance().GetData(buffInfo.EffectId, out skillEffectData))
                        {
                            continue;
                        }
                        BaseBuffParam buffParam = new BaseBuffParam(
                            skillEffectData, buffInfo.Id, buffInfo.CreatorId, 
                            charactor.InstanceID, buffInfo.CreatorId, 0);
                        CharactorBuffActionMgr.GetInstance().AddBuff(buffInfo.EffectId, charactor.staticData.RoleType, charactor.TeamID, buffParam);
                    }

                    // Instant effects pass the same duplicate and data checks as buffs; in
                    // addition, any whose effect data is of type BUFF are skipped here.
                    for (int i = 0; i < sInfo.InstantLists.Count; i++)
                    {
                        BuffInfo buffInfo = sInfo.InstantLists[i];
                        if (charactor == null)
                        {
                            break;
                        }
                        if (CharactorBuffActionMgr.GetInstance().HasBuff(
                            buffInfo.CreatorId, buffInfo.EffectId, buffInfo.CreatorId))
                        {
                            continue;
                        }
                        SkillEffectData skillEffectData = null;
                        if (!SkillEffectDataManager.GetInstance().GetData(buffInfo.EffectId, out skillEffectData))
                        {
                            continue;
                        }
                        if (skillEffectData.BuffType == SkillEffectDataDefine.EBuffEffectType.BUFF)
                        {
                            continue;
                        }
                        BaseBuffParam buffParam = new BaseBuffParam(
                            skillEffectData, buffInfo.Id, buffInfo.CreatorId,
                            charactor.InstanceID, buffInfo.CreatorId, 0);
                        CharactorBuffActionMgr.GetInstance().AddBuff(buffInfo.EffectId, charactor.staticData.RoleType, charactor.TeamID, buffParam);
                    }

                    // The server status is requested a second time, now after the buffs and
                    // instant effects have been applied.
                    if (charactor != null)
                    {
                        ChangeActionArgs changeActionArgs1 = TEventArgs<ChangeActionArgs>.AutoCreate();
                        changeActionArgs1.actionStatus = sInfo.Status;
                        changeActionArgs1.source = RequestSource.RS_SERVER;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeActionArgs1);
                    }
                }//end foreach

                // Clearing the list after the last message ensures that the next resync does not
                // reuse these units.
                unitInfos.Clear();
            }
        }
    }
}
