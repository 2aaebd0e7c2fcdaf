/*
 * Requests the player's gem list. The request has no payload, so Write adds nothing and Init
 * accepts any arguments.
 */
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqUserInscriptionSend : ISender
    {
        public ReqUserInscriptionSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(params object[] datas)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            return true;
        }
    }
}
