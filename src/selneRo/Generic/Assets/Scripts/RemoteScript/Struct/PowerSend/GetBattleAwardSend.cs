/*
 * Request for the battle award that carries no data: Init, ShouldSend and Write all succeed
 * without writing a field, so this message body is empty.
 */
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    internal class GetBattleAwardSend : ISender
    {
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
