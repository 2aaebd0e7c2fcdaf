/*
 * Hands control back and forth between two characters, Context and m_ChangeActor, as when one
 * character turns into another; flag true makes Context take over from m_ChangeActor, and flag
 * false hands control back to m_ChangeActor. SetActiveActor runs the steps in a fixed order:
 * SetCharactorState (control, active hero, state masks, enemy retargeting, stand action), then
 * optionally SetVisible (toggles game objects and carries listed buffs over), then SetPostion
 * (transform, stats and skills via Clone). Options come in a bool array read 1-based through
 * GetParam, where any entry past the end counts as true. All shared state lives in the level,
 * event, combat-data and buff singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper {
    public static class ChangeCharactorHelper {

        /// <summary>
        /// Buff IDs that CloneEffect copies onto the newly shown actor; a buff whose ID is not
        /// listed here stays behind.
        /// </summary>
        private static List<int> bufflist = new List<int>() { 10101011, 10101012,10102011,10102012 };

        /// <summary>
        /// Kills an actor through the level event system, with the actor recorded as its own
        /// attacker and source 0; it does nothing for an invalid actor or when the combat mode is
        /// PVP.
        /// </summary>
        public static void processdead(DynamicCharactor actor) {

            if (!CharactorHelper.IsValid(actor) || TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP) {
                return;
            }
            DeadEventArgs deadArgs = TEventArgs<DeadEventArgs>.AutoCreate();
            deadArgs.iDeadActorID = actor.InstanceID;
            deadArgs.iAttackActorID = actor.InstanceID;
            deadArgs.eAttackerType = (int)xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.COMMON_ACTOR;
            deadArgs.iAttackerTeam = actor.TeamID;
            deadArgs.iSourceID = 0;
            //先调用删除，再调用死亡设置下数据
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_PROCESS_DEAD, actor, deadArgs);
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, actor, deadArgs);
        }
        /// <summary>
        /// Option slots read by this flow: 1 swaps visibility (and also decides whether Clone
        /// copies skills and whether attack and defense are restored), 2 sets the team's active
        /// hero, 3 copies position and rotation, 4 clones stats, 5 and 6 toggle state masks on
        /// Context and m_ChangeActor, 9 kills m_ChangeActor. An empty array turns every option on.
        /// </summary>
        public static void SetActiveActor(bool flag, DynamicCharactor Context, DynamicCharactor m_ChangeActor, bool[] bparam) {
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(m_ChangeActor)) {
                return;
            }
            SetCharactorState(flag, Context, m_ChangeActor, bparam);
            // Visibility is swapped after the state change and before the stats are cloned, so the
            // buffs from CloneEffect are added before SetPostion runs.
            if (GetParam(bparam, 1)) {
                SetVisible(flag, Context, m_ChangeActor);
            }
            SetPostion(flag, Context, m_ChangeActor, bparam);
            
        }
        public static void SetPostion(bool flag, DynamicCharactor Context, DynamicCharactor m_ChangeActor, bool[] bparam) {
            // This uses the main hero ID, while SetCharactorState looks up the main hero master
            // ID.
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            if (flag) {
                if (GetParam(bparam, 3)) {
                    Context.transform.position = m_ChangeActor.transform.position;
                    Context.RotateMove(m_ChangeActor.transform.rotation, true);
                }
                if (GetParam(bparam, 4)) {
                    // Skills are copied only when option 1 (visibility swap) is on.
                    Clone(Context, m_ChangeActor, GetParam(bparam, 1));
                    int MpLimit = 0;
                    if (!m_ChangeActor.DynamicData.GetValue((int)MHeroAttribType.AT_MPLIMIT, out MpLimit)) {
                        // If m_ChangeActor has no MP limit, the method stops here, so the main
                        // hero's enemy is not retargeted to Context.
                        return;
                    }
                    // The replaced actor is left with full MP, equal to its own MP limit.
                    m_ChangeActor.DynamicData.ModifyCurrentValue((int)MHeroAttribType.AT_MP, (mp) => {
                        return MpLimit;
                    });

                    // If the main hero was fighting the actor being replaced, it now fights
                    // Context instead; the two false arguments are passed through unchanged.
                    if (CharactorHelper.IsValid(actor) && actor.CurrentEnemy != null && actor.CurrentEnemy == m_ChangeActor) {
                        actor.ChangeCurrentEnemy(Context, false, false);
                    }
                }
            }
            else {
                if (CharactorHelper.IsValid(m_ChangeActor)) {
                    // Without a visibility swap, the returning actor takes back only attack and
                    // defense from Context; with one, these come through Clone when option 4 is
                    // on.
                    if (!GetParam(bparam, 1)) {
                        CloneAttribute(m_ChangeActor, Context, (int)MHeroAttribType.AT_ATTACK);
                        CloneAttribute(m_ChangeActor, Context, (int)MHeroAttribType.AT_DEFENSE);
                    }

                    if (GetParam(bparam, 3)) {
                        m_ChangeActor.RotateMove(Context.transform.rotation, true);
                        m_ChangeActor.transform.position = Context.transform.position;
                    }
                    if (GetParam(bparam, 4)) {
                        Clone(m_ChangeActor, Context, GetParam(bparam, 1));
                        if (CharactorHelper.IsValid(actor) && actor.CurrentEnemy != null && actor.CurrentEnemy == Context) {
                            actor.ChangeCurrentEnemy(m_ChangeActor, false, false);
                        }
                    }
                }

            }
        }
        public static void SetCharactorState(bool flag, DynamicCharactor Context, DynamicCharactor m_ChangeActor, bool[] bparam) {
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(m_ChangeActor)) {
                return;
            }
            // Looked up by the main hero master ID; it is used only when the swapped actors are
            // not owned by the master.
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
            if (flag) {//自己激活


                InputControllEvent controllArgs;
                // When the master owns the outgoing actor, the player's own hero is changing:
                // control, focus and the current enemy move to Context.
                if (m_ChangeActor.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID()) {//主英雄变身
                    if (GetParam(bparam, 2)) {
                        TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(Context.TeamID, Context.InstanceID);
                    }
                    if (GetParam(bparam, 5)) {
                        Context.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_FOCUSENEMYTVIEW, true);

                        Context.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_DEADFADEDISABLE, true);
                    }
                    if (GetParam(bparam, 6)) {
                        m_ChangeActor.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_FOCUSENEMYTVIEW, true);

                        m_ChangeActor.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_DEADFADEDISABLE, true);
                    }
                    // Movement control is switched off and input is re-enabled through an event,
                    // so control goes through the input event.
                    Context.MoveControl.Value = false;
                    controllArgs = TEventArgs<InputControllEvent>.AutoCreate();
                    controllArgs.Enable = true;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, Context, controllArgs);
                    Context.ChangeCurrentEnemy(m_ChangeActor.CurrentEnemy);
                    // Option 9 kills the outgoing actor through processdead, which does nothing in
                    // PVP.
                    if (GetParam(bparam, 9)) {
                        processdead(m_ChangeActor);
                    }
                }
                else if (actor != null && actor.CurrentEnemy != null && m_ChangeActor.InstanceID == actor.CurrentEnemy.InstanceID) {
                    actor.ChangeCurrentEnemy(Context);
                }
                // Both branches end with a server-sourced request that puts Context into the stand
                // action.
                ChangeActionArgs Action = TEventArgs<ChangeActionArgs>.AutoCreate();
                Action.actionStatus = (int)ActorActionDefine.Action_Stand;
                Action.source = RequestSource.RS_SERVER;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, Action);
            }
            else {
                // On the way back, ownership is checked on Context rather than on m_ChangeActor.
                if (Context.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID()) {
                    if (GetParam(bparam, 2)) {
                        TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(m_ChangeActor.TeamID, m_ChangeActor.InstanceID);
                        // Unlike the activation branch, handing back also focuses the camera on
                        // the returning actor.
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, m_ChangeActor);
                    }


                    if (GetParam(bparam, 5)) {
                        // Clears the same two masks that option 5 set during activation.
                        Context.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_DEADFADEDISABLE, false);
                        Context.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_FOCUSENEMYTVIEW, false);
                    }
                    if (GetParam(bparam, 6)) {
                        m_ChangeActor.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_DEADFADEDISABLE, false);
                        m_ChangeActor.SetState((ACTORSTATETYPE)ACTORSTATE_Masks.ACTORSTATE_FOCUSENEMYTVIEW, false);
                    }
                    // As in the activation branch, this sets Context's MoveControl and not the
                    // returning actor's.
                    Context.MoveControl.Value = false;
                    // The returning actor takes over whatever enemy Context had.
                    m_ChangeActor.ChangeCurrentEnemy(Context.CurrentEnemy);
                }
                else if (actor != null && actor.CurrentEnemy != null && Context.InstanceID == actor.CurrentEnemy.InstanceID) {
                    actor.ChangeCurrentEnemy(m_ChangeActor);
                }
                ChangeActionArgs Action = TEventArgs<ChangeActionArgs>.AutoCreate();
                Action.actionStatus = (int)ActorActionDefine.Action_Stand;
                Action.source = RequestSource.RS_SERVER;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, Action);

            }
        }
        public static void SetVisible(bool flag, DynamicCharactor Context, DynamicCharactor m_ChangeActor) {
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(m_ChangeActor)) {
                return;
            }
            // The actor being shown is activated and the other is deactivated, then listed buffs
            // are copied from the hidden actor's ID onto the shown one.
            if (flag) {
                Context.gameObject.SetActive(true);
                m_ChangeActor.gameObject.SetActive(false);

                CloneEffect(Context, m_ChangeActor.InstanceID);
            }
            else {
                Context.gameObject.SetActive(false);
                m_ChangeActor.gameObject.SetActive(true);

                CloneEffect(m_ChangeActor, Context.InstanceID);
            }
        }

        /// <summary>
        /// Copies progress and stats from SourceAc to Ac. If SourceAc has no value for any of HP,
        /// MP, level or EXP, the method returns before writing anything.
        /// </summary>
        public static void Clone(DynamicCharactor Ac, DynamicCharactor SourceAc,bool setskill=true) {
            if (Ac == null || SourceAc == null) {
                return;
            }
            int HpValue = 0;
            if (!SourceAc.DynamicData.GetValue((int)MHeroAttribType.AT_HP, out HpValue)) {
                return;
            }
            int MpValue = 0;
            if (!SourceAc.DynamicData.GetValue((int)MHeroAttribType.AT_MP, out MpValue)) {
                return;
            }
            
            int level = 0;
            if (!SourceAc.DynamicData.GetValue((int)MHeroAttribType.AT_LV, out level)) {
                return;
            }
            int Exp = 0;
            if (!SourceAc.DynamicData.GetValue((int)MHeroAttribType.AT_EXP, out Exp)) {
                return;
            }
            // EXP and level go first; HP and MP are written last, after the limit attributes have
            // been copied.
            Ac.DynamicData.ModifyCurrentValue((int)MHeroAttribType.AT_EXP, (exp) => {
                return Exp;
            });
            Ac.DynamicData.ModifyCurrentValue((int)MHeroAttribType.AT_LV, (lv) => {
                return level;
            });
            // The eight combat attributes are copied only when Ac's instance ID differs from its
            // owner ID, so an actor that is its own owner keeps them.
            if (Ac.InstanceID != Ac.OwnerID) {
                
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_ATTACK);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_HPLIMIT);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_MPLIMIT);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_DEFENSE);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_MDEFENSE);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_MOVESPEED);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_MATTACK);
                CloneAttribute(Ac, SourceAc, (int)MHeroAttribType.AT_CRIT);
                
            }


            Ac.DynamicData.ModifyCurrentValue((int)MHeroAttribType.AT_HP, (hp) => {
                return HpValue;
            });
            Ac.DynamicData.ModifyCurrentValue((int)MHeroAttribType.AT_MP, (mp) => {
                return MpValue;
            });
            // setskill false stops here, so skills and skill points stay as they are.
            if (!setskill) {
                return;
            }
            IList<HeroSkillModel> skilllist = new List<HeroSkillModel>();
            skilllist =SourceAc.GetSkillModelList();
            int b = 0;
            // Skills are matched by index; a source skill that has no slot with the same index on
            // Ac is skipped.
            for (; b < skilllist.Count; ++b) {
                if (Ac.GetSkillModelByIndex(skilllist[b].index)!=null) {
                    Ac.GetSkillModelByIndex(skilllist[b].index).CloneAction( skilllist[b]);
                }
            } 
            Ac.SkillPoint.Value = SourceAc.SkillPoint.Value;
        }
        /// <summary>
        /// Reads a 1-based option. For example, with bparam of length 3, index 2 reads bparam[1],
        /// and index 4 is past the end and returns true.
        /// </summary>
        private static bool GetParam(bool[] bparam, int index) {
            if (bparam.Length < index) {
                return true;
            }
            return bparam[index - 1];
        }
        /// <summary>
        /// Copies one attribute's current value. Nothing changes if either actor is invalid or the
        /// source has no such attribute.
        /// </summary>
        private static void CloneAttribute(DynamicCharactor Ac, DynamicCharactor SourceAc, int attributevalue) {
            if (!CharactorHelper.IsValid(Ac) || !CharactorHelper.IsValid(SourceAc)) {
                return;
            }
            int Value1 = 0;
            if (!SourceAc.DynamicData.GetValue(attributevalue, out Value1)) {
                return;
            }
            Ac.DynamicData.ModifyCurrentValue(attributevalue, (hp) => {
                return Value1;
            });
        }

        private static void CloneEffect(DynamicCharactor actor, int ownerid) {
            if (!CharactorHelper.IsValid(actor)) {
                return;
            }
            // Buffs are carried over only in PVE.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE) {
                return;
            }
            // Walks the buffs held by the hidden actor's ID and skips entries that are not
            // DynamicActorBuff, have no data, or are not in bufflist.
            IEnumerator iter = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(ownerid);
            while (iter != null && iter.MoveNext()) {
                DynamicActorBuff buff = iter.Current as DynamicActorBuff;
                if (buff == null || buff.Data == null) {
                    continue;
                }
                if (!bufflist.Contains(buff.Data.ID)) {
                    continue;
                }
                // Re-adds the buff with the shown actor as both of the IDs given to BaseBuffParam.
                BaseBuffParam param = new BaseBuffParam(buff.Data, 0, actor.InstanceID, actor.InstanceID);
                TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(buff.Data.ID, xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.COMMON_ACTOR, actor.TeamID, param);
                // Sets the new buff's elapsed time to the old one's, so it does not restart from
                // zero.
                TSingleton<CharactorBuffActionMgr>.GetInstance().EditBuffPastTime(actor.InstanceID, buff.Data.ID, buff.CurPastTime);
            }
        }
    }
}
