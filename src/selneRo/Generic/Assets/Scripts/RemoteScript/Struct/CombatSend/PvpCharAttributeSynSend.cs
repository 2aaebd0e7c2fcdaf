/*
 * Message with an empty body: Write adds no data to send, and Init and ShouldSend both return true
 * without looking at their argument, so every call succeeds.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpCharAttributeSynSend : AutoISender<PvpCharAttributeSynSend>
    {
        public PvpCharAttributeSynSend()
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
