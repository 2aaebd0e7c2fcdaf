/*
 * Requests the recruit task configuration with an empty body: Write writes nothing and Init
 * ignores its arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class RequestRecruitTaskConfigSend : ISender
    {
        private int maxVersion = 0;

        public RequestRecruitTaskConfigSend()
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
