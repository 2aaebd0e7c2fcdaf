/*
 * Request for the sign award state that sends no payload; Init, ShouldSend and Write each return
 * true unconditionally.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class GmSginAwardStateSend : AutoISender<GmSginAwardStateSend>, ISender
    {
        public GmSginAwardStateSend() { }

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
