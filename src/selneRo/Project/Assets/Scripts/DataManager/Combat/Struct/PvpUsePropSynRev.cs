/*
 * Decodes a server notice that a prop was used and replays it through
 * PropUseSkillHelper.ServerNotifyUseProp. Read takes the backpack type, the id, a byte slot index
 * and the target id in that order. If any read throws, it returns false after ReadError.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.Prop;
using System;
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Skill;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct {
    class PvpUsePropSynRev : AutoIReceriver<PvpUsePropSynRev>, IReceriver {
        int backPackType;
        int backPackId;
        int backPackIndex;
        int targetID;

        public PvpUsePropSynRev() {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev) {
            try {
                backPackType = mRev.ReadInt();
                backPackId = mRev.ReadInt();
                backPackIndex = mRev.ReadByte();
                targetID = mRev.ReadInt();
            }
            catch (Exception ex) {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            // The helper takes the target first and the type last, the reverse of their positions
            // on the wire.
            PropUseSkillHelper.ServerNotifyUseProp(targetID, backPackId, backPackIndex , backPackType);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
