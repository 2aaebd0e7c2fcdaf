/*
 * Stores the voice room id sent by the server in LevelInfoManager, then raises ELE_VOICE_ROOM_REV
 * with no sender or arguments. ShouldInvoke always allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;


namespace selneRo.RemoteScript.Struct.CombatRev
{
    class RoomGetVoiceRoomRev : AutoIReceriver<RoomGetVoiceRoomRev>
    {
        int roomId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                roomId = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The id is stored before the event is raised, so handlers that read voiceRoomID see
            // the new room. The event itself carries no data.
            LevelInfoManager.GetInstance().voiceRoomID = roomId;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_VOICE_ROOM_REV, null, null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
