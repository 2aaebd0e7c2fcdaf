/*
 * Handles a server notice about a skill key for an actor. Invoke finds the actor and resolves the
 * skill model by id. When a model exists and UseHeroSkillHelper.CmplAfterUseSkill agrees, it
 * raises ELE_ACTOR_EVENT_USE_SKILL_KEY with the skill's ID and index. With no matching model, the
 * ids 0 and -1 raise a skill-effect event instead.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev {
    class PvpSkillStartKeyRev : AutoIReceriver<PvpSkillStartKeyRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver {
        int intanceid;
        int skillid;
        public PvpSkillStartKeyRev() {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev) {
            try {
                // The actor instance ID is read as a short and comes before the int skill ID.
                intanceid = mRev.ReadShort();
                skillid = mRev.ReadInt();
            }
            catch (Exception ex) {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            DynamicCharactor tDynamic = DynamicCharactorMgr.GetInstance().FindCharactor(intanceid);
            // An unknown actor ends handling with no event.
            if (tDynamic == null) {
                return;
            }
            selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel heroModel = tDynamic.GetSkillModelBySkillID(skillid);
            if (heroModel == null) {
                // With no model, skill ID 0 raises ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE with countop
                // 0, and -1 raises it with countop -1, both with a null actor. Any other unmatched
                // ID does nothing.
                if (skillid == 0) {
                    LevelUtility.TimeArgs arg = TEventArgs<LevelUtility.TimeArgs>.AutoCreate();
                    arg.countop = 0;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE, null, arg);
                }
                else if (skillid == -1) {
                    LevelUtility.TimeArgs arg = TEventArgs<LevelUtility.TimeArgs>.AutoCreate();
                    arg.countop = -1;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE, null, arg);
                }
                return;
            }

            // The key event is raised only when CmplAfterUseSkill returns true for this skill and
            // actor.
            if (selneRo.Project.Assets.Scripts.GameLogic.Skill.UseHeroSkillHelper.CmplAfterUseSkill(heroModel.ID, tDynamic)) {
                LevelUtility.UseSkillSuccessArgs arg = TEventArgs<LevelUtility.UseSkillSuccessArgs>.AutoCreate();
                if (heroModel != null) {
                    arg.SkillID = heroModel.ID;
                    arg.SkillIndex = heroModel.index;
                }
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, tDynamic, arg);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
