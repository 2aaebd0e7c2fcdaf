/*
 * Sends a week-free hero request with no payload; Init, Write and ShouldSend each just return
 * true.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class RequestWeekFreeSend : AutoISender<RequestWeekFreeSend>, ISender
    {
        public RequestWeekFreeSend()
        {
        }

        public Boolean Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }

        public bool Init(params object[] datas)
        {
            return true;
        }
    }
}
