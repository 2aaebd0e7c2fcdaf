/*
 * Request to claim the daily accumulate award with an empty body: Init, ShouldSend and Write all
 * succeed without reading input or writing a field.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class AccumulateAwardSend : AutoISender<AccumulateAwardSend>, ISender
    {
        public AccumulateAwardSend() { }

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
