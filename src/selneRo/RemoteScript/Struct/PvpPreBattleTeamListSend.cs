/*
 * Sends a message with no body; Write writes nothing, and every method returns true for any input.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class PvpPreBattleTeamListSend : AutoISender<PvpPreBattleTeamListSend>
    {
        public bool Write(BaseStructSend send)
        {	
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
