/*
 * Requests the recruit task states with an empty body: Write writes nothing and Init ignores its
 * arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class RequestRecruitTaskStateSend : ISender
    {
        public RequestRecruitTaskStateSend()
        { }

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
