/*
 * A request with no body: Write writes nothing and all three methods return true for any input.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class GainLuckyPackageSend : AutoISender<GainLuckyPackageSend>, ISender
    {
        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
