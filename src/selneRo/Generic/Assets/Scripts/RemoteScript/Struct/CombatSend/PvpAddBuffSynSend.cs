/*
 * Sends the unit ID, buff ID, creator ID and creator team as four ints, in that order, when Write
 * runs.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpAddBuffSynSend : AutoISender<PvpAddBuffSynSend>
    {
        int unitId;
        int buffId;
        int creatorId;
        int creatorTeam;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(unitId);
                send.WriteInt(buffId);
                send.WriteInt(creatorId);
                send.WriteInt(creatorTeam);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads nothing from datas and returns true, so Write sends whatever values the four
        /// fields hold at that moment; on a new instance those are all 0.
        /// </summary>
        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    };
}
