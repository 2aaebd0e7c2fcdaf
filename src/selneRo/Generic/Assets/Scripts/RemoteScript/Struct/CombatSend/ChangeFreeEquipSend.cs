/*
 * Request with no payload: Write adds nothing to send, and Init and ShouldSend accept any input,
 * null included, by returning true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class ChangeFreeEquipSend : ISender
    {
        public ChangeFreeEquipSend()
        {
        }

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
