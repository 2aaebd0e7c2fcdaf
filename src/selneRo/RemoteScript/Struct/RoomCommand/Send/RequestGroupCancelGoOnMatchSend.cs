/*
 * Sends an empty cancel request for a group's continued match.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using UnityEngine;

namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    /// <summary>
    /// Request to cancel a group's continued match; the body is empty and only logged.
    /// </summary>
    public class RequestGroupCancelGoOnMatchSend : AutoISender<RequestGroupCancelGoOnMatchSend>,
    ISender
    {
        public RequestGroupCancelGoOnMatchSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            // Nothing is written to the stream; this log line is the only effect of Write.
            UnityEngine.Debug.Log("RequestGroupCancelGoOnMatchSend");
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // The datas argument is never read, so null or any length is accepted.
            return true;
        }
    }
}
