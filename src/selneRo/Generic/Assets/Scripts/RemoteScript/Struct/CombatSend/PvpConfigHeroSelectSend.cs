/*
 * Hero selection message: Write sends 0 when mGiveUp is 0 and -1 for any other value, such as 1 or
 * 5. It then adds mCharId only while NearFieldManager reports a connection, so the payload is one
 * int or two.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpConfigHeroSelectSend : AutoISender<PvpConfigHeroSelectSend>
    {
        int mCharId;
        int mGiveUp;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            if (mGiveUp == 0)
            {
                send.WriteInt(0);
            }
            else
            {
                send.WriteInt(-1);
            }

            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
                send.WriteInt(mCharId);
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            // At least two slots are needed to update the fields; shorter arrays keep the old
            // values and still return true.
            if (datas.Length > 1)
            {
                mCharId = (int)datas[0];
                mGiveUp = (int)datas[1];
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
