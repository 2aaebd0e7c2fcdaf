/*
 * Decodes a server notice that a buff was removed from a unit and forwards it to
 * CharactorBuffActionMgr.RemoveBuff. Read takes four ints in order and returns false after
 * ReadError if any read throws.
 */
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct {
    class PvpRemoveBuffSynRev : AutoIReceriver<PvpRemoveBuffSynRev>, IReceriver {
        int unitId;
        int buffId;
        int creatorId;
        int creatorTeam;

        public PvpRemoveBuffSynRev() {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev) {
            try {
                unitId = mRev.ReadInt();
                buffId = mRev.ReadInt();
                creatorId = mRev.ReadInt();
                creatorTeam = mRev.ReadInt();
            } catch (Exception ex) {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            // RemoveBuff receives the unit, buff and creator ids in the order they were read.
            TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(unitId, buffId, creatorId);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
