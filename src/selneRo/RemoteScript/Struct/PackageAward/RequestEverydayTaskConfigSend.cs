/*
 * A request with an empty body: Write adds nothing and succeeds, and Init accepts any arguments
 * without storing them.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class RequestEverydayTaskConfigSend : ISender
    {
        private int maxVersion;
        #region ISender 成员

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

        #endregion
    }
}
