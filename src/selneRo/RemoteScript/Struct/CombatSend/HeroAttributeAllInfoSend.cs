/*
 * Request with no payload: Write adds nothing to send, and Init and ShouldSend accept any input,
 * null included, by returning true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.RemoteScript.Struct.CombatSend
{
    class HeroAttributeAllInfoSend : ISender
    {
        public HeroAttributeAllInfoSend()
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
