/*
 * Request for the accumulate month award that carries no payload: Init ignores its arguments,
 * ShouldSend always allows sending, and Write adds nothing to the buffer.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class AccumulateMonthAwardSend : AutoISender<AccumulateMonthAwardSend>, ISender
    {
        public AccumulateMonthAwardSend() { }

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
