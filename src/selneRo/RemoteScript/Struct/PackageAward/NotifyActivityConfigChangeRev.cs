/*
 * Reacts to a server notice that the activity configuration changed by asking activityConfigMgr to
 * request it again; the message has no body to read.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.ConfigFile;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyActivityConfigChangeRev : IReceriver
    {
        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            TSingleton<ServerConfigFileManager>.GetInstance().activityConfigMgr.RequestActivityConfig();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
