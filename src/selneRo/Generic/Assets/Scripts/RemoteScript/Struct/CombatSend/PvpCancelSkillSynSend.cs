/*
 * Cancels a skill for an actor: Init reads the actor ID and skill ID as two boxed ints, and Write
 * sends them as two ints in that order.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpCancelSkillSynSend : AutoISender<PvpCancelSkillSynSend>
    {
        int actor_id;
        int skill_id;
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(actor_id);
                send.WriteInt(skill_id);

            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // Fewer than two slots returns false and keeps the previous IDs; ShouldSend has no
            // conditions of its own.
            if (datas.Length < 2)
                return false;

            actor_id = (int)datas[0];
            skill_id = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
