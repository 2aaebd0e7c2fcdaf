/*
 * Request for operator activity states that carries no data: Init, ShouldSend and Write all return
 * true and write nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    internal class OperatorActivityStateSend : ISender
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
