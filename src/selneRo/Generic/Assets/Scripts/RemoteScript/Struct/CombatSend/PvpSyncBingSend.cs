/*
 * Message with no payload: Write leaves send untouched, and Init and ShouldSend return true for
 * any argument.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpSyncBingSend : AutoISender<PvpSyncBingSend>
    {
        #region ISender 成员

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

        #endregion
    }
}
