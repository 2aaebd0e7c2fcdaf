/*
 * Sends a quit request with no body; all three methods return true for any input, and Write writes
 * nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpQuitPvpSend : AutoISender<PvpQuitPvpSend>
    {	

        public bool Write(BaseStructSend send)
        {	
            return true;			
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
