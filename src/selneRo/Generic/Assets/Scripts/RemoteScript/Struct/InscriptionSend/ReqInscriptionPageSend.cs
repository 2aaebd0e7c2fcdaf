/*
 * Each step of the send path succeeds unconditionally: Init ignores its arguments, ShouldSend
 * never holds the request back, and Write leaves the buffer untouched.
 */
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    /// <summary>
    /// Requests the page list. The message has no body, so Write adds nothing.
    /// </summary>
    class ReqInscriptionPageSend : ISender
    {
        public ReqInscriptionPageSend()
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

        /// <summary>
        /// No state is kept, so repeated or skipped Init calls never change what Write produces.
        /// </summary>
        public bool Init(params object[] datas)
        {
            return true;
        }
    }
}
