/*
 * Sends a request for the prepare-battle equipment list with no body: Write adds no fields and
 * Init accepts any arguments, so only the message itself goes out.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    class PrepareBattleEquitListSend : ISender
    {
        public PrepareBattleEquitListSend()
        { }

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
