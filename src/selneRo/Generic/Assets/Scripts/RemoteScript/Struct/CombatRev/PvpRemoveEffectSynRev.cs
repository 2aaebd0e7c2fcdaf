/*
 * Decodes a server notice that a skill effect instance was removed and forwards it to the
 * SkillEffectInvoker singleton. Read fills the fields in wire order. If any read throws, Read
 * reports through ConnectProtocoolHelper.ReadError and returns false; otherwise Invoke passes the
 * stored values on.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpRemoveEffectSynRev : AutoIReceriver<PvpRemoveEffectSynRev>, IReceriver
    {
        int effectInstanceID;
        int sourceID;
        int actorID;
        int effectID;
        int param;
        public PvpRemoveEffectSynRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Fields are read strictly in wire order. The source and actor ids are read as
                // shorts and the other three as ints, so reordering a read or changing its width
                // shifts every later value.
                effectInstanceID = mRev.ReadInt();
                sourceID = mRev.ReadShort();
                actorID = mRev.ReadShort();
                effectID = mRev.ReadInt();
                param = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The argument order differs from the wire order: the effect ID comes second, ahead of
            // the source and actor ids.
            TSingleton<SkillEffectInvoker>.GetInstance().OnServerNotifyRemoveEffect(effectInstanceID, effectID, sourceID, actorID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
