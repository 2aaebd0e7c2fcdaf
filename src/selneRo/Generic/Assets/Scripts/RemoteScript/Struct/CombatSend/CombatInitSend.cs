/*
 * Message with no body: Write adds nothing to the outgoing buffer, and Init and ShouldSend ignore
 * their arguments and return true, so every call succeeds.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class CombatInitSend : AutoISender<CombatInitSend>
    {
        public CombatInitSend()
        {
        }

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
