/*
 * Request to claim the daily award with no body; all three sender methods return true without
 * touching their arguments or the send buffer.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class DailyAwardSend : AutoISender<DailyAwardSend>, ISender
    {
        public DailyAwardSend() { }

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
