/*
 * Sends a message with no body; Write logs a debug line and writes nothing, and Init and
 * ShouldSend accept any input.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class PvpPreBattlePrepareSend : AutoISender<PvpPreBattlePrepareSend>
    {
        public bool Write(BaseStructSend send)
        {
            // This log line is emitted on every Write call.
            DevDebug.Log("---- PvpPreBattlePrepareSend Write ----");
            
            try
            {
            }	
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }			
    }
}
